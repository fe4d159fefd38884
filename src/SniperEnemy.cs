/*
 * Keeps an enemy facing the player and fires single shots on a fixed rhythm. Shoot fires one
 * projectile when the detection zone reports the player and the player's GunLogic is enabled, then
 * restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SniperEnemy : MonoBehaviour
{
    public Transform Player;
    public float ylook; // How high on the player the enemy looks at
    public Transform Chest;

    public GameObject MuzzleFlash;

    public float AttackCoolDown;

    public GameObject projectile;

    public Transform GunTransform;
    public AudioClip ShootSound;
    public DetectionZone Detection;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform; 

        StartCoroutine(Shoot());
        
    }

    void FixedUpdate() {
        Vector3 targetVector = Player.position;
        Vector3 chestVector = Player.position;

        targetVector.y = transform.position.y;
        transform.LookAt(targetVector, Vector3.up);
        Chest.LookAt(chestVector, Vector3.up);
    }

    IEnumerator Shoot() {
        if(Detection.Detected && Player.GetComponent<GunLogic>().enabled)
        {
            MuzzleFlash.SetActive(true);
            AudioSource.PlayClipAtPoint(ShootSound, transform.position);
            Instantiate(projectile, GunTransform.position, GunTransform.rotation);
        }
        // The waits run whether or not a shot was fired, so each round lasts 0.5 + AttackCoolDown
        // seconds; with a cooldown of 1.5 that is one attempt every 2 seconds.
        yield return new WaitForSeconds(.5f);
        MuzzleFlash.SetActive(false);

        yield return new WaitForSeconds(AttackCoolDown);

        StartCoroutine(Shoot());
    }
}
