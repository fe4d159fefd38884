/*
 * First-person Rigidbody controller. It reads Move and Jump from InputManager and applies a
 * clamped velocity change plus its own gravity each physics step. It also plays footstep sounds
 * and blends the gun animators between idle and run. Awake records level progress, and touching
 * tagged objects handles enemy stomps, jump pads and level exits. Progress, hardcore carry-over
 * and the next scene are stored in PlayerPrefs keys read by the menus and other scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public new Rigidbody rigidbody;

    public float speed = 10;
    /// <summary>
    /// Applied as an acceleration by FixedUpdate, because Awake turns off the Rigidbody's built-in
    /// gravity.
    /// </summary>
    public float gravity = 10;
    /// <summary>
    /// Largest horizontal speed change per physics step on each of x and z, which limits
    /// acceleration and braking.
    /// </summary>
    public float maxVelocityChange = 10;
    public bool canJump = true;
    public float jumpHeight = 2;
    private bool grounded;

    public AudioClip Jump;
    /// <summary>
    /// False for 0.25 seconds after a jump, which also blocks a new jump during that window.
    /// </summary>
    public bool jsoundc = true;
    public AudioClip Footstep;

    public Animator fade;
    public Transform camtransform;
    public AudioClip hurt;
    public AudioClip Die;
    public Transform GroundCheck;
    public LayerMask groundMask;
    public float groundDistance = 0.4f;
    bool isPlayingFootstep = false;

    /// <summary>
    /// Rigidbody velocity captured at the start of each FixedUpdate; jumps and jump pads reuse its
    /// x and z.
    /// </summary>
    private Vector3 velocity;

    private bool GunRunCooldown = true;
    private bool GunIdleCooldown = true;

    public float JumpPadHeight;
    public GameObject JumpPadExplosion;

    public Animator PistolAnimator;
    public Animator UZIAnimator;
    public Animator ShotgunAnimator;
    public Animator MachineGunAnimator;

    public GunLogic GunLogic;

    public int GunID;
    public float Health;

    public Animator CameraBob;

    private InputManager Controls;

    public AudioSource Music;
    public bool IsArenaPlayer;
    void OnEnable()
    {
        Controls.Enable();
    }
    void OnDisable()
    {
        Controls.Disable();
    }
    void Awake()
    {
        DynamicGI.UpdateEnvironment();
        // Progress is saved only in Gamemode 1 and only for scenes below 33. Example: entering
        // scene 5 with SavedLevel 3 stores 5, and MainMenu then enables level buttons 0 to 4.
        if (SceneManager.GetActiveScene().buildIndex > PlayerPrefs.GetInt("SavedLevel") && PlayerPrefs.GetInt("Gamemode") == 1)
        {
            if (SceneManager.GetActiveScene().buildIndex < 33)
            {
                PlayerPrefs.SetInt("SavedLevel", SceneManager.GetActiveScene().buildIndex);
            }

        }
        if (PlayerPrefs.GetInt("Music") == 1 && !IsArenaPlayer)
        {
            Music.enabled = true;
        }
        else
        {
            Music.enabled = false;
        }
        Controls = new InputManager();
        // The jump runs from the input callback, not from FixedUpdate, so it uses the grounded
        // value left by the last physics step.
        Controls.Player.Jump.performed += _ =>
        {
            StartJump();
        };
        Time.timeScale = 1;
        rigidbody.freezeRotation = true;
        rigidbody.useGravity = false;
    }

    void StartJump()
    {
        if (grounded && canJump && jsoundc == true)
        {
            StartCoroutine(JumpSound());
            rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);

        }
    }

    void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("Cheat1") == 1)
        {
            // Cheat flags in PlayerPrefs raise speed and jump height each step while set. They are
            // not reset when the flag is cleared.
            speed = 100;
        }
        if (PlayerPrefs.GetInt("Cheat2") == 1)
        {
            jumpHeight = 50;
        }
        velocity = rigidbody.velocity;
        
        // The 2D input maps to local x and z, and TransformDirection then turns it with the
        // player's facing.
        Vector3 targetVelocity = new Vector3(Controls.Player.Move.ReadValue<Vector2>().x, 0, Controls.Player.Move.ReadValue<Vector2>().y);
        targetVelocity = transform.TransformDirection(targetVelocity);
        targetVelocity *= speed;

        // Example: target x 10, current x 0 and maxVelocityChange 10 give a full change of 10. A
        // target of 25 would still be clamped to 10 this step.
        Vector3 velocityChange = (targetVelocity - velocity);
        velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
        velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
        // Vertical velocity is left to gravity, jumps and jump pads, so input never cancels a
        // fall.
        velocityChange.y = 0;
        rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

        // Force times mass gives an acceleration of exactly gravity whatever the Rigidbody's mass.
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));

        if ((Controls.Player.Move.ReadValue<Vector2>().x != 0 || Controls.Player.Move.ReadValue<Vector2>().y != 0) && grounded == true)
        {
            if (isPlayingFootstep == false)
            {
                isPlayingFootstep = true;
                StartCoroutine(PlayFootstep());
            }
            // The run and idle coroutines re-arm each other, so neither restarts every physics
            // step while the state holds.
            if (GunRunCooldown == true)
            {
                StartCoroutine(StartGunRun());
            }
        }
        else
        {
            if (GunIdleCooldown == true)
            {
                StartCoroutine(StartGunIdle());
            }
        }

        // Sampled at the end of the step, so the movement and footstep checks above use the
        // previous step's result.
        grounded = Physics.CheckSphere(GroundCheck.position, groundDistance, groundMask);
    }

   

    float CalculateJumpVerticalSpeed()
    {
        // Speed that reaches jumpHeight under this gravity, from v squared = 2gh. Example: height
        // 2 and gravity 10 give the square root of 40, about 6.32.
        return Mathf.Sqrt(2 * jumpHeight * gravity);
    }
    void OnCollisionEnter(Collision hit)
    {
        if (hit.gameObject.tag == "Enemy")
        {
            Instantiate(JumpPadExplosion, hit.gameObject.transform.position, hit.gameObject.transform.rotation);
            AudioSource.PlayClipAtPoint(hurt, hit.collider.gameObject.transform.position);
            // Sets health to 0 instead of calling TakeDamage, and zomiebehavior's Update then
            // handles the death.
            hit.collider.GetComponent<zomiebehavior>().health = 0;
        }
        if (hit.gameObject.layer == 8)
        {
            CameraBob.SetTrigger("Land");
        }
        if (hit.gameObject.tag == "Finish")
        {
            if (PlayerPrefs.GetInt("Gamemode") == 3)
            {
                GameObject.FindGameObjectWithTag("Creator").GetComponent<MapCreator>().ExitPlayMode();
            }
            else
            {
                if (PlayerPrefs.GetInt("Gamemode") == 2)
                {
                    // Hardcore chapter progress: finishing scene 10 records chapter 1 but does not
                    // lower an existing 2, and finishing scene 20 records 2.
                    if (SceneManager.GetActiveScene().buildIndex == 10 && PlayerPrefs.GetInt("SavedChapter") != 2)
                    {
                        PlayerPrefs.SetInt("SavedChapter", 1);
                    }
                    if (SceneManager.GetActiveScene().buildIndex == 20)
                    {
                        PlayerPrefs.SetInt("SavedChapter", 2);
                    }
                    // Carries the current weapon and health into the next hardcore scene.
                    PlayerPrefs.SetInt("Weapon", GunID);
                    PlayerPrefs.SetFloat("Health", Health);
                }
                Scene scene = SceneManager.GetActiveScene();
                PlayerPrefs.SetInt("Level", scene.buildIndex + 1);
                StartCoroutine(fading(scene.buildIndex));
            }
        }
        if (hit.gameObject.tag == "JumpPad")
        {
            Instantiate(JumpPadExplosion, hit.gameObject.transform.position, hit.gameObject.transform.rotation);
            AudioSource.PlayClipAtPoint(Die, transform.position);
            // A jumpHeight of exactly 8 uses one step less of multiplier. Example: height 2,
            // gravity 10 and JumpPadHeight 3 give about 6.32 times 3, or 18.97 upward.
            if (jumpHeight == 8)
            {
                rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed() * (JumpPadHeight - 1), velocity.z);
            }
            else
            {
                rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed() * JumpPadHeight, velocity.z);
            }
            // Cleared at once so a jump press before the next ground check cannot add to the
            // launch.
            grounded = false;
        }
    }
    IEnumerator JumpSound()
    {
        jsoundc = false;
        AudioSource.PlayClipAtPoint(Jump, transform.position);
        yield return new WaitForSeconds(0.25f);
        jsoundc = true;
    }
    public IEnumerator fading(int scene)
    {

        fade.SetTrigger("Appear");
        // Scaled time, so with timeScale 0 the load would wait until time runs again.
        yield return new WaitForSeconds(1);
        
        // Scenes that end a run and return to the menu: 10 and 20 in Gamemode 2, and 38 in
        // Gamemode 1. Every other finish loads the next build index.
        if (PlayerPrefs.GetInt("Gamemode") == 2 && scene == 10)
        {
            SceneManager.LoadScene(0);
        }
        else if (PlayerPrefs.GetInt("Gamemode") == 2 && scene == 20)
        {
            SceneManager.LoadScene(0);
        }
        else if (PlayerPrefs.GetInt("Gamemode") == 1 && scene == 38)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            SceneManager.LoadScene(scene + 1);
        }
    }
    IEnumerator PlayFootstep()
    {
        AudioSource.PlayClipAtPoint(Footstep, transform.position, 0.25f);
        yield return new WaitForSeconds(0.5f);
        // Whether to loop is checked with the legacy Input axes, not the Move action used for
        // starting.
        if ((Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) == true && grounded == true)
        {
            isPlayingFootstep = true;
            StartCoroutine(PlayFootstep());
        }
        else
        {
            isPlayingFootstep = false;
        }
    }
    IEnumerator StartGunRun()
    {
        GunRunCooldown = false;
        // Steps Blend from 0 to 10 in 11 steps about 0.01 seconds apart, then arms the idle ramp.
        for(float i = 0; i <= 10; i++)
        {
            PistolAnimator.SetFloat("Blend", i);
            UZIAnimator.SetFloat("Blend", i);
            ShotgunAnimator.SetFloat("Blend", i);
            MachineGunAnimator.SetFloat("Blend", i);
            yield return new WaitForSeconds(0.01f);
        }
        GunIdleCooldown = true;
    }
    IEnumerator StartGunIdle()
    {
        GunIdleCooldown = false;
        for (float i = 10; i >= 0; i--)
        {
            PistolAnimator.SetFloat("Blend", i);
            UZIAnimator.SetFloat("Blend", i);
            ShotgunAnimator.SetFloat("Blend", i);
            MachineGunAnimator.SetFloat("Blend", i);
            yield return new WaitForSeconds(0.01f);
        }
        GunRunCooldown = true;
    }
}
