/*
 * Aims an enemy at the player and alternates two attacks for as long as it lives. FixedUpdate
 * turns the body only around the vertical axis and points the chest straight at the player.
 * Minigun and HomingMissile each start the other after AttackCoolDown, so a single chain of
 * attacks runs from Start onward. Either attack fires only while the detection zone reports the
 * player and the player's GunLogic is enabled; otherwise that turn is skipped but the cooldown
 * still runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkybaseCore : MonoBehaviour
{
    public Transform Player;
    public float ylook; // How high on the player the enemy looks at
    public Transform Chest;

    public GameObject MuzzleFlash;

    public float AttackCoolDown;

    public GameObject projectile;

    public GameObject Missile;

    public Transform GunTransform;
    public Transform ChestTransform;
    public AudioClip ShootSound;
    public DetectionZone Detection;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform; 

        StartCoroutine(Minigun());
        
    }

    void FixedUpdate() {
        Vector3 targetVector = Player.position;
        Vector3 chestVector = Player.position;

        // Levelling the target to this object's own height keeps the body upright, while the chest
        // keeps full pitch.
        targetVector.y = transform.position.y;
        transform.LookAt(targetVector, Vector3.up);
        Chest.LookAt(chestVector, Vector3.up);
    }

    IEnumerator Minigun() {  // Super Fast Short-range, Decent Damage
            if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
            {
                // Ten shots 0.1 seconds apart give about one second of fire before the cooldown.
                for(int i = 0; i < 10; i++)
                {
                    MuzzleFlash.SetActive(true);
                    AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                    Instantiate(projectile, GunTransform.position, GunTransform.rotation);
                    yield return new WaitForSeconds(.1f);
                }
            }
            MuzzleFlash.SetActive(false);

            yield return new WaitForSeconds(AttackCoolDown);

            StartCoroutine(HomingMissile());
            
        }

    IEnumerator HomingMissile() { //Two Homing Rockets, Can hit player if they run
        if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
            {
                
                // Two missiles 0.5 seconds apart, so with an AttackCoolDown of 2 a full cycle
                // lasts about 1 + 2 + 1 + 2 = 6 seconds.
                for(int i = 0; i < 2; i++)
                {
                MuzzleFlash.SetActive(true);
                AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                Instantiate(Missile, GunTransform.position, GunTransform.rotation);
                yield return new WaitForSeconds(.5f);
                }
            }
            MuzzleFlash.SetActive(false);

            yield return new WaitForSeconds(AttackCoolDown);

            StartCoroutine(Minigun());
    }
}
