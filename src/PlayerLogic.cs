/*
 * CharacterController movement with manual gravity and a double jump, plus a hitscan weapon with a
 * magazine and timed reload. Start reads the weapon's stats from a PlayerCombat under Sword. Each
 * frame Update handles reload, firing, walking and jumping in that order, and the ammo counter
 * text is kept in step with each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerLogic : MonoBehaviour
{
    public CharacterController controller;
    public Camera cam;
    public Transform groundCheck;
    public LayerMask groundMask;
    Vector3 velocity;
    /// <summary>
    /// Starts at 0, so no jump is possible until a "Ground" contact sets it to 2.
    /// </summary>
    float jumpsLeft;

    public float speed = 10;
    public float gravity = -9.81f;
    public float jumpHeight = 5;
    public float groundDistance = 0.4f;

    public float health = 50;
    public GameObject Sword;
    public PlayerCombat weapon;
    Animator swordanim;
    float AttackTimer;
    public Animator animator;
    public TextMeshProUGUI ammotext;
    public float ammo;
    public bool isReloading;

    public GameObject Explosion;

    public GameObject MenuCam;
    public GameObject Camera;
    public Rigidbody rb;
    void Start()
    {
        swordanim = Sword.GetComponent<Animator>();
        weapon = Sword.GetComponentInChildren<PlayerCombat>();
        // Starts with a full magazine and shows the counter as "current/maximum".
        ammo = weapon.Ammo;
        ammotext.text = ammo.ToString() + "/" + weapon.Ammo.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // Re-enables the referenced camera object every frame it is found inactive.
        if (Camera.activeSelf == false)
        {
            Camera.SetActive(true);
        }
        // Empty magazine starts a reload; isReloading stops a second one from starting while it
        // runs.
        if (ammo == 0 && !isReloading)
        {
            StartCoroutine(Reload());
        }
        // Holding the button fires repeatedly, at most once per AttackCoolDown seconds and never
        // with an empty magazine.
        if (Input.GetMouseButton(0) && AttackTimer >= weapon.AttackCoolDown && ammo>0)
        {
            DoAttack();
        }
        AttackTimer += Time.deltaTime;
        // jumpsLeft is 2 after touching Ground, so this allows a double
        // jump.
        if(jumpsLeft == 2 && velocity.y <0)
        {
            // Small downward speed instead of 0 keeps the controller pressed onto the ground.
            velocity.y = -2f;
        }
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        if(x!=0 || z != 0)
        {
            animator.SetBool("isRunning",true);

        }
        else
        {
            animator.SetBool("isRunning",false);
        }
        Vector3 move = transform.right * x + transform.forward * z;
        controller.Move(move * speed*Time.deltaTime);
        if(Input.GetButtonDown("Jump") && jumpsLeft != 0)
        {
            // Example: jumpHeight 5 and gravity -9.81 give the square root of 98.1, about 9.9
            // upward.
            velocity.y = Mathf.Sqrt(jumpHeight * -2 * gravity);
            jumpsLeft -= 1;
        }
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity*Time.deltaTime);
    }
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if(hit.gameObject.tag == "Ground")
        {
            jumpsLeft = 2;
        }
    }
    void DoAttack()
    {
        ammo -= 1;
        ammotext.text = ammo.ToString() + "/" + weapon.Ammo.ToString();
        AttackTimer = 0;
        swordanim.SetTrigger("Fire");
        RaycastHit hitInfo;
        // The ray starts at the mouse's screen position through cam and stops at the weapon's
        // AttackRange.
        if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hitInfo, weapon.AttackRange))
        {
            Debug.Log(hitInfo.collider.gameObject.name);
            Instantiate(Explosion, new Vector3(hitInfo.point.x, hitInfo.point.y+1, hitInfo.point.z), Quaternion.identity);
            // Only a collider named exactly "Player 2" takes damage; other hits show the explosion
            // only.
            if (hitInfo.collider.name == "Player 2")
            {
                hitInfo.collider.GetComponent<zomiebehavior>().TakeDamage(weapon.AttackDamage);
            }
        }
    }
    IEnumerator Reload()
    {
        isReloading = true;
        swordanim.SetBool("isReloading", true);
        // Ammo stays at 0 during the 2-second wait, so firing is blocked until the magazine
        // refills.
        yield return new WaitForSeconds(2f);
        swordanim.SetBool("isReloading", false) ;
        isReloading = false;
        ammo = weapon.Ammo;
        ammotext.text = ammo.ToString() + "/" + weapon.Ammo.ToString();
    }
}
