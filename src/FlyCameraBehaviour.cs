/*
 * Free-fly camera. Mouse movement accumulates yaw and pitch, and the Horizontal and Vertical axes
 * move along the camera's facing. Q and E climb and sink, Shift or Alt scales the horizontal
 * speed, and Home toggles cursor lock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FlyCameraBehaviour : MonoBehaviour
{
    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;

    /// <summary>
    /// Accumulated yaw and pitch in degrees. The rotation is rebuilt from these each frame rather
    /// than applied step by step.
    /// </summary>
    private float rotationX;
    private float rotationY;

    // Start is called before the first frame update
    void Start()
    {

        Screen.lockCursor = true;

    }

    // Update is called once per frame
    void Update()
    {
        rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
        rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
        // Clamping pitch to ±90 stops the view from flipping over the top. Yaw has no bound.
        rotationY = Mathf.Clamp(rotationY, -90, 90);

        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        // Yaw is applied about the up axis first, then pitch about the resulting local axis, so
        // the camera does not roll.
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

        // Shift wins over Alt. With the defaults, Shift moves at 10×3 = 30 units per second, Alt
        // at 10×0.25 = 2.5, and no modifier at 10.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else
        {
            transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
            transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
        }

        // Climbing ignores the speed modifiers and moves along the camera's own up, not world up.
        if (Input.GetKey(KeyCode.Q))
            transform.position += transform.up * climbSpeed * Time.deltaTime;
        if (Input.GetKey(KeyCode.E))
            transform.position -= transform.up * climbSpeed * Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Home))
            Screen.lockCursor = !Screen.lockCursor;
    }
}
