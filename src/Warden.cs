/*
 * Runs an enemy that faces the player and cycles through three attacks in fixed order: minigun,
 * homing missiles, explosive rounds, then back to the minigun. Each attack starts the next as a
 * fresh coroutine after AttackCoolDown, so a single cycle runs from Start onward. An attack fires
 * only while the detection zone reports the player and the player's GunLogic is enabled. Only then
 * does the enemy teleport to that attack's point in TeleportPoints, with smoke at both ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Warden : MonoBehaviour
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
    public GameObject ExplosiveProjectile;
    /// <summary>
    /// Set in the inspector; the attacks use indices 1, 0 and 2, so it needs at least three
    /// entries.
    /// </summary>
    public GameObject[] TeleportPoints;
    public GameObject Smoke;
    void Start()
    {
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
    
    IEnumerator Minigun() {  // Super Fast Short-range, Decent Damage
            if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
            {
                Instantiate(Smoke,transform.position,transform.rotation);
                transform.position = TeleportPoints[1].transform.position;              Instantiate(Smoke,transform.position,transform.rotation);

                // Thirty shots 0.1 seconds apart give three seconds of fire from point 1.
                for(int i = 0; i < 30; i++)
                {
                    MuzzleFlash.SetActive(true);
                    AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                    Instantiate(projectile, GunTransform.position, GunTransform.rotation);
                    yield return new WaitForSeconds(.1f);
                }
            }
            // Runs even when nothing fired, so the cycle keeps advancing without the player in
            // range: an undetected turn costs only the cooldown and leaves the enemy where it is.
            MuzzleFlash.SetActive(false);

            yield return new WaitForSeconds(AttackCoolDown);

            StartCoroutine(HomingMissile());
            
        }

        IEnumerator HomingMissile() { //Homing Rockets, Can hit player if they run
            if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
            {
                Instantiate(Smoke,transform.position,transform.rotation);
                transform.position = TeleportPoints[0].transform.position;              Instantiate(Smoke,transform.position,transform.rotation);

                // Three missiles 0.5 seconds apart from point 0 take 1.5 seconds in all.
                for(int i = 0; i < 3; i++)
                {
                  MuzzleFlash.SetActive(true);
                AudioSource.PlayClipAtPoint(ShootSound, transform.position);
                Instantiate(Missile, GunTransform.position, GunTransform.rotation);
                yield return new WaitForSeconds(.5f);
                }
            }
            MuzzleFlash.SetActive(false);
            
            yield return new WaitForSeconds(AttackCoolDown);

            StartCoroutine(ExplosiveBullets());
        }

        IEnumerator ExplosiveBullets() { //BIG BULLETS
            if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
            {
                Instantiate(Smoke,transform.position,transform.rotation);
                transform.position = TeleportPoints[2].transform.position;              Instantiate(Smoke,transform.position,transform.rotation);

                // Ten explosive rounds 0.5 seconds apart from point 2; with an AttackCoolDown of 2
                // a full cycle lasts 3 + 2 + 1.5 + 2 + 5 + 2 = 15.5 seconds.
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

            StartCoroutine(Minigun());
    }
}
