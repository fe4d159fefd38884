/*
 * Health and death for an enemy. Damage comes from TakeDamage, from contact with "Explosion" or
 * "Shockwave" objects, or from health being set directly from outside. The isDead flag makes sure
 * the corpse object is spawned and this object destroyed only once, and a boss health slider and
 * name are updated when ShowHealth is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class zomiebehavior : MonoBehaviour
{
    public float health;
    public GameObject DeadEnemy;
    public bool isDead;
    public AudioClip hurt;
    public Slider HealthDisplay;
    public bool ShowHealth;
    public GameObject BossName;
    public GameObject DamageParticle;
    /// <summary>
    /// Each hit spawns a particle effect before health is lowered.
    /// </summary>
    public void TakeDamage(float dmg)
    {
        Instantiate(DamageParticle, transform.position, transform.rotation);
        health -= dmg;
        if (ShowHealth)
        {
            HealthDisplay.value = health;
        }
        // Health under 1 counts as dead, so 0.5 kills. Example: 15 health takes two explosion
        // hits, dropping to 5 and then -5.
        if(health < 1 && !isDead)
        {
            isDead = true;
            if (ShowHealth)
            {
                BossName.SetActive(false);
            }
            Instantiate(DeadEnemy, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Kills at once regardless of health, unless already dead.
    /// </summary>
    public void InstantDeath()
    {
        if (!isDead)
        {
            isDead = true;
            if (ShowHealth)
            {
                BossName.SetActive(false);
            }
            Instantiate(DeadEnemy, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    void Update()
    {
        // Catches health changed without TakeDamage, such as Player setting it to 0 on a stomp.
        if (health<1 && !isDead)
        {
            isDead = true;
            if (ShowHealth)
            {
                BossName.SetActive(false);
            }
            Instantiate(DeadEnemy, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    void OnCollisionEnter(Collision hit)
    {
        if (hit.gameObject.tag == "Explosion" || hit.gameObject.tag == "Shockwave")
        {
            AudioSource.PlayClipAtPoint(hurt, hit.collider.gameObject.transform.position);
            // Each such contact costs a fixed 10 health.
            TakeDamage(10);
        }
    }
}
