using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's guns and health, on the player beside Player. Guns holds the four gun objects in
/// the order of Player's animators: 1 Pistol, 2 UZI, 3 Shotgun, 4 MachineGun.
/// </summary>
public class GunLogic : MonoBehaviour
{
    public float health = 20;
    public Slider HealthBar;
    public PlayerCombat weapon;
    public GameObject[] Guns;
    public GameObject Bullet;
    public Image Crosshair;
    public GameObject DeathMenu;
    public float ammo;

    bool isReloading;
    float AttackTimer;
    Player Player;

    void Awake()
    {
        Player = GetComponent<Player>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hardcore (gamemode 2) carries health and weapon over from the previous level.
        if (PlayerPrefs.GetInt("Gamemode") == 2)
        {
            health = PlayerPrefs.GetFloat("Health");
            SwitchGun(PlayerPrefs.GetInt("Weapon"));
        }
        else
        {
            SwitchGun1();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Player.Health = health;
        HealthBar.value = health;
        // Health below 1 counts as dead, as it does for enemies.
        if (health < 1)
        {
            DeathMenu.SetActive(true);
            // Enemies stop firing once GunLogic is off; MapCreator turns both back on.
            Player.enabled = false;
            enabled = false;
            Cursor.lockState = CursorLockMode.None;
            return;
        }
        // An empty gun reloads once; isReloading stops a second reload from stacking.
        if (ammo == 0 && !isReloading)
        {
            StartCoroutine(Reload());
        }
        if (Input.GetMouseButton(0) && AttackTimer >= weapon.AttackCoolDown && ammo > 0)
        {
            Instantiate(Bullet, weapon.transform.position, weapon.transform.rotation);
            // Cheat3 keeps the ammo from running out.
            if (PlayerPrefs.GetInt("Cheat3") != 1)
            {
                ammo -= 1;
            }
            AttackTimer = 0;
        }
        AttackTimer += Time.deltaTime;
    }

    public void SwitchGun1()
    {
        SwitchGun(1);
    }

    /// <summary>
    /// Shows only gun n (1 to 4), makes it the held weapon and fills its ammo.
    /// </summary>
    void SwitchGun(int n)
    {
        for (int i = 0; i < Guns.Length; i++)
        {
            Guns[i].SetActive(i == n - 1);
        }
        weapon = Guns[n - 1].GetComponent<PlayerCombat>();
        ammo = weapon.Ammo;
        Player.GunID = n;
    }

    IEnumerator Reload()
    {
        isReloading = true;
        yield return new WaitForSeconds(2f);
        isReloading = false;
        ammo = weapon.Ammo;
    }

    public void StartCrosshairColor()
    {
        StartCoroutine(CrosshairColor());
    }

    IEnumerator CrosshairColor()
    {
        Crosshair.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        Crosshair.color = Color.white;
    }

    void Hurt(float damage)
    {
        // Cheat4 makes the player invincible.
        if (PlayerPrefs.GetInt("Cheat4") != 1)
        {
            health -= damage;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "EnemyBullet")
        {
            Hurt(1);
        }
        PickupLogic pickup = other.GetComponent<PickupLogic>();
        if (pickup != null)
        {
            // Switches to the gun whose object carries the pickup's weapon name.
            for (int i = 0; i < Guns.Length; i++)
            {
                if (Guns[i].name == pickup.weapon)
                {
                    SwitchGun(i + 1);
                }
            }
            Destroy(other.gameObject);
        }
    }

    void OnCollisionEnter(Collision hit)
    {
        if (hit.gameObject.tag == "Explosion")
        {
            Hurt(10);
        }
    }
}
