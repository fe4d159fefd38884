/*
 * First-person look: each frame reads the Look action from InputManager and scales it by
 * sensitivity and frame time. It yaws the player body and pitches this transform. Sensitivity and
 * the Y-axis inversion come from PlayerPrefs values written by OptionsMenu.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MouseLook : MonoBehaviour
{
    public Transform playerBody;
    /// <summary>
    /// Accumulated pitch in degrees. Only pitch is kept here, while yaw is applied directly to
    /// playerBody.
    /// </summary>
    float xRotation = 0f;
    public float MouseSensitivity;
    private InputManager Controls;
    void OnEnable()
    {
        // Awake has already run when OnEnable first fires, so Controls exists here.
        Controls.Enable();
    }
    void OnDisable()
    {
        Controls.Disable();
    }
    private void Awake()
    {
        Controls = new InputManager();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Read once at Start, so a later change in OptionsMenu takes effect on the next scene
        // load.
        MouseSensitivity = PlayerPrefs.GetFloat("Sensitivity");
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        float MouseX = Controls.Player.Look.ReadValue<Vector2>().x * MouseSensitivity * Time.deltaTime;
        float MouseY;
        // "Yaxis" 1 flips the vertical input sign, giving inverted look.
        if (PlayerPrefs.GetInt("Yaxis") == 0)
        {
            MouseY = Controls.Player.Look.ReadValue<Vector2>().y * MouseSensitivity * Time.deltaTime;
        }
        else
        {
            MouseY = -Controls.Player.Look.ReadValue<Vector2>().y * MouseSensitivity * Time.deltaTime;
        }
        xRotation -= MouseY;
        // Stops the view at straight up or straight down. Example: at 85 degrees, a frame that
        // subtracts -10 gives 95, which is held at 90.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        playerBody.Rotate(Vector3.up * MouseX);
    }
}
