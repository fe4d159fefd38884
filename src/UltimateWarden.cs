/*
 * Runs a boss that faces the player, teleports between tagged points and chains attacks at random.
 * Start gathers the objects tagged TPPoint and opens with the minigun. After each attack and its
 * AttackCoolDown, SelectCombo teleports to one of the first three points and starts one of three
 * attacks, so one attack runs at a time. It checks no detection zone, only that the player's
 * GunLogic is enabled, and every teleport spawns smoke at both the old and new position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UltimateWarden : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 2 below, so the scene needs at least three TPPoint-tagged objects when Start
    /// runs.
    /// </summary>
    private GameObject[] TeleportPoints;
    public Transform Player;
    public float ylook;
    public Transform Chest;

    public GameObject MuzzleFlash;

    public float AttackCoolDown;

    public GameObject projectile;

    public GameObject Missile;

    public Transform GunTransform;
    public Transform ChestTransform;
    public AudioClip ShootSound;
    public GameObject ExplosiveProjectile;
    public GameObject Smoke;
    void Start()
    {
        TeleportPoints = GameObject.FindGameObjectsWithTag("TPPoint");
        Player = GameObject.FindGameObjectWithTag("Player").transform; 

        StartCoroutine(Minigun()); 
        
    }

    void FixedUpdate() {
        Vector3 targetVector = Player.position;
        Vector3 chestVector = Player.position;

        targetVector.y = transform.position.y;
        transform.LookAt(targetVector, Vector3.up);
        Chest.LookAt(chestVector, Vector3.up);
    }

    void SelectCombo() {
        // Random.Range with ints excludes the top value, so point is 0, 1 or 2. Smoke appears at the
        // old spot, then at the new one.
        int point = Random.Range(0, 3);              Instantiate(Smoke,transform.position,transform.rotation);
        transform.position = TeleportPoints[point].transform.position;             Instantiate(Smoke,transform.position,transform.rotation);

    
        // Each of the three attacks is equally likely.
        int combo = Random.Range(0, 3);  

        if(combo == 0) {
            // Minigun Combo
            StartCoroutine(Minigun());
        } else if(combo == 1) {
            // Homing Combo
            StartCoroutine(HomingMissile());
        } else if(combo == 2) {
            // Explosive Combo
            StartCoroutine(ExplosiveBullets());
        }

    }
    IEnumerator Minigun() {  // Super Fast Short-range, Decent Damage
            if(Player.GetComponent<GunLogic>().enabled)
            {
                // Sixty shots 0.05 seconds apart give about three seconds of fire from wherever
                // SelectCombo placed the boss; the minigun itself never teleports.
                for(int i = 0; i < 60; i++)
                {
                    MuzzleFlash.SetActive(true);
                    AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                    Instantiate(projectile, GunTransform.position, GunTransform.rotation);
                    yield return new WaitForSeconds(.05f);
                }
            }
            MuzzleFlash.SetActive(false);

            yield return new WaitForSeconds(AttackCoolDown);

            // Each attack ends by calling SelectCombo, which starts the next coroutine. If
            // GunLogic is disabled, the firing is skipped but the cooldown and the random teleport
            // still happen.
            SelectCombo();
            
        }
        IEnumerator HomingMissile() { //Homing Rockets, Can hit player if they run
            if(Player.GetComponent<GunLogic>().enabled)
            {
                // This attack teleports again, to point 0, after SelectCombo's random jump, so
                // smoke appears four times around it.
                Instantiate(Smoke,transform.position,transform.rotation);
                transform.position = TeleportPoints[0].transform.position;              Instantiate(Smoke,transform.position,transform.rotation);
                for(int i = 0; i < 5; i++)
                {
                    MuzzleFlash.SetActive(true);
                    AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                    Instantiate(Missile, GunTransform.position, GunTransform.rotation);
                    yield return new WaitForSeconds(.5f);
                }
            }
            MuzzleFlash.SetActive(false);
            
            yield return new WaitForSeconds(AttackCoolDown);

            SelectCombo();
        }

        IEnumerator ExplosiveBullets() { //BIG BULLETS
            if(Player.GetComponent<GunLogic>().enabled)
            {
                Instantiate(Smoke,transform.position,transform.rotation);
                // Explosive rounds always fire from point 2, and ten shots 0.5 seconds apart take
                // five seconds.
                transform.position = TeleportPoints[2].transform.position;              Instantiate(Smoke,transform.position,transform.rotation);
                for(int i = 0; i < 10; i++)
                {
                    MuzzleFlash.SetActive(true);
                    AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                    Instantiate(ExplosiveProjectile, GunTransform.position, GunTransform.rotation);
                    yield return new WaitForSeconds(.5f);
                }
            }
            MuzzleFlash.SetActive(false);
            
            yield return new WaitForSeconds(AttackCoolDown);

            SelectCombo();
    }
}
