/*
 * Moves a projectile forward and resolves what it hits. Awake schedules the bullet's removal after
 * five seconds, Start opens a 0.1-second window in which hits are ignored, and FixedUpdate keeps
 * pushing it along its own forward axis. A trigger with anything outside the ignored tags gets a
 * reaction chosen by the target's tag, and then the bullet leaves an impact effect and destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBullet : MonoBehaviour

{
    /// <summary>
    /// Stays false until Cooldown sets it, so triggers met in the first 0.1 seconds are ignored.
    /// </summary>
    public bool CanDie;
    public float BulletSpeed;
    public Rigidbody Rigidbody;
    public bool EnemyBullet;
    public GameObject Impact;

    public AudioClip hurt;
    public GameObject Nuke;
    void Start()
    {
        StartCoroutine(Cooldown());
    }

    void FixedUpdate() {

        // Force is added on every physics step, so the speed keeps growing rather than staying at
        // BulletSpeed.
        Rigidbody.AddRelativeForce(0, 0, BulletSpeed);
        
    }


    private void Awake() {
        Destroy(gameObject, 5);
    }

    void OnTriggerEnter(Collider hit)
    {
        

        // Detection zones, enemy bullets and cutscene triggers are passed through. Any other
        // collider ends the bullet below, whatever its tag.
        if (CanDie && hit.GetComponent<Collider>().gameObject.tag != "DetectionZone" && hit.GetComponent<Collider>().gameObject.tag != "EnemyBullet" && hit.GetComponent<Collider>().gameObject.tag != "CutsceneTrigger")
        {
            Debug.Log(hit.GetComponent<Collider>().gameObject.name);

            // An explosive target is replaced by a Nuke object at its position and rotation, then
            // destroyed.
            if(hit.GetComponent<Collider>().tag == "Explosive") {
                Debug.Log("Boom!");
                
                AudioSource.PlayClipAtPoint(hurt, hit.GetComponent<Collider>().gameObject.transform.position);
                Instantiate(Nuke, hit.GetComponent<Collider>().gameObject.transform.position, hit.GetComponent<Collider>().gameObject.transform.rotation);
                Destroy(hit.GetComponent<Collider>().gameObject);
                GameObject.FindGameObjectWithTag("Player").GetComponent<GunLogic>().StartCrosshairColor();
            }

            // Enemy and Shockwave hits deal the player's current weapon AttackDamage through the
            // target's zomiebehavior component and start the crosshair colour change.
            if(hit.GetComponent<Collider>().tag == "Enemy")
            {
                AudioSource.PlayClipAtPoint(hurt, hit.GetComponent<Collider>().gameObject.transform.position);
                zomiebehavior Zomie = hit.GetComponent<Collider>().GetComponent<zomiebehavior>();
                GameObject Me = GameObject.FindGameObjectWithTag("Player");
                Me.GetComponent<GunLogic>().StartCrosshairColor();
                Zomie.TakeDamage(Me.GetComponent<GunLogic>().weapon.AttackDamage);
                
            }

             if(hit.GetComponent<Collider>().tag == "Shockwave") {
                AudioSource.PlayClipAtPoint(hurt, hit.GetComponent<Collider>().gameObject.transform.position);
                zomiebehavior Zomie = hit.GetComponent<Collider>().GetComponent<zomiebehavior>();
                GameObject Me = GameObject.FindGameObjectWithTag("Player");
                Me.GetComponent<GunLogic>().StartCrosshairColor();
                Zomie.TakeDamage(Me.GetComponent<GunLogic>().weapon.AttackDamage);
                
            }

            
            Instantiate(Impact, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }


    }

    IEnumerator Cooldown() {
        yield return new WaitForSeconds(.1f);
        CanDie = true;
    }
}
