/*
 * Moves a missile straight at the object tagged "Player" every physics step. It explodes, with an
 * effect and a sound, when it touches an "EnemyBullet" trigger or any solid collider except a
 * "Shockwave". A short timer arms it after spawning, so contacts made before then are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileLogic : MonoBehaviour
{
    GameObject Player;
    /// <summary>
    /// Distance moved per physics step, because Translate is not scaled by time. Faster fixed steps
    /// therefore make the missile faster.
    /// </summary>
    public float Speed;

    /// <summary>
    /// Stays false for 0.2 seconds after Start, so a missile spawned inside its launcher is not
    /// destroyed at once.
    /// </summary>
    public bool CanDie;

    public GameObject Explosion;
    public AudioClip ExplosionNoise;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(Cooldown());
    }

    void FixedUpdate()
    {
        Vector3 PlayerPosition = Player.transform.position;
        // Turns to face the player's current position before moving, so the forward translation
        // homes in each step.
        transform.LookAt(PlayerPosition, Vector3.up);
        transform.Translate(0, 0, Speed);
    }
    void OnTriggerEnter(Collider hit)
    {
        // Hits by an "EnemyBullet" destroy the missile even when that collider is a trigger, which
        // the next test would skip.
        if(CanDie && hit.GetComponent<Collider>().gameObject.tag == "EnemyBullet")
        {
            Debug.Log(hit.GetComponent<Collider>().gameObject.name);
            Instantiate(Explosion, transform.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(ExplosionNoise, transform.position);
            Destroy(gameObject);
            return;
        }
        // Trigger volumes and "Shockwave" objects are passed through; any other solid collider
        // detonates the missile.
        if(CanDie && !hit.GetComponent<Collider>().isTrigger && hit.GetComponent<Collider>().gameObject.tag != "Shockwave")
        {
            Debug.Log(hit.GetComponent<Collider>().gameObject.name);
            Instantiate(Explosion, transform.position, Quaternion.identity);
            AudioSource.PlayClipAtPoint(ExplosionNoise, transform.position);
            Destroy(gameObject);
        }
    }
    IEnumerator Cooldown()
    {
        yield return new WaitForSeconds(0.2f);
        CanDie = true;
    }
}
