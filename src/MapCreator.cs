/*
 * Level editor with an edit mode and a play mode. In edit mode the rig flies and keys 1 to 8 pick
 * a prefab. Right click spawns that prefab where the camera ray hits, and left click deletes
 * tagged objects. R hands control to the player with reset stats, and Q returns to editing through
 * ExitPlayMode. isPlayMode gates all editing input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MapCreator : MonoBehaviour
{
    public Camera Camera;
    /// <summary>
    /// Must hold at least eight prefabs, which keys 1 to 8 index in order.
    /// </summary>
    public GameObject[] Objects;
    public GameObject SelectedObject;
    public GameObject Player;
    public GameObject PlaceHolder;
    public GameObject CameraEnable;
    public GameObject CreatorCanvas;
    public GameObject Crosshair;
    public GameObject ControlScreen;
    public TextMeshProUGUI SelectedObjectText;
    public Animator FadeCanvas;
    public Transform SpawnPoint;

    /// <summary>
    /// False while editing. R sets it, and only ExitPlayMode clears it.
    /// </summary>
    bool isPlayMode = false;


    public GameObject DeathMenu;
    public GameObject PlayerCamera;
    public GameObject PlayerHUD;
    
     // Start is called before the first frame update
    void Start()
    {
        // Recomputes environment lighting once. Objects[0] is the default so that right click
        // works before any number key is pressed.
        DynamicGI.UpdateEnvironment();
        SelectedObject = Objects[0];
    }

    // Update is called once per frame
    void Update()
    {

        // This runs before the mode check, so Q leaves play mode and also re-runs ExitPlayMode
        // while already editing.
        if (Input.GetKeyDown(KeyCode.Q))
            ExitPlayMode();

        if (!isPlayMode)
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                Player.SetActive(true);
                PlaceHolder.SetActive(false);
                CameraEnable.SetActive(false);
                CreatorCanvas.SetActive(false);



                DeathMenu.transform.position = Player.transform.position;
                DeathMenu.SetActive(false);

                PlayerCamera.SetActive(true);
                PlayerHUD.SetActive(true);

                // Health and its bar are both set to 20 so the HUD matches. Gun 1, speed 12 and
                // jump height 2 are also restored on each entry.
                Player.GetComponent<GunLogic>().health = 20;
                Player.GetComponent<GunLogic>().HealthBar.value = 20;

                Player.GetComponent<GunLogic>().SwitchGun1();
                Player.GetComponent<Player>().speed = 12;
                Player.GetComponent<Player>().jumpHeight = 2;

                isPlayMode = true;
                
            }

            // Each key changes the prefab and its label together. The labels assume Objects is
            // ordered Block, Wall, the four enemies, Jump Pad, Finish Pad.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SelectedObject = Objects[0];
                SelectedObjectText.text = "Block";
            }
            if(Input.GetKeyDown(KeyCode.Alpha2))
            {
                SelectedObject = Objects[1];
                SelectedObjectText.text = "Wall";
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SelectedObject = Objects[2];
                SelectedObjectText.text = "Speed Enemy";
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SelectedObject = Objects[3];
                SelectedObjectText.text = "Jump Enemy";
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SelectedObject = Objects[4];
                SelectedObjectText.text = "Armor Enemy";

            }

            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                SelectedObject = Objects[5];
                SelectedObjectText.text = "Explosive Enemy";

            }
            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                SelectedObject = Objects[6];
                SelectedObjectText.text = "Jump Pad";
            }
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                SelectedObject = Objects[7];
                SelectedObjectText.text = "Finish Pad";
            }

            // Brings back the editor view while staying in edit mode. Unlike ExitPlayMode, it does
            // not move the player or change the cursor.
            if (Input.GetKeyDown(KeyCode.P))
            {
                Player.SetActive(false);
                PlaceHolder.SetActive(true);
                CameraEnable.SetActive(true);
                CreatorCanvas.SetActive(true);
            }

            // Fades out and loads build index 0 after one second. This is only reachable in edit
            // mode.
            if (Input.GetKeyDown(KeyCode.Escape))
                StartCoroutine(fading());

            if(Input.GetKeyDown(KeyCode.C))
            {
                ControlScreen.SetActive(true);
                Crosshair.SetActive(false);
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                ControlScreen.SetActive(false);
                Crosshair.SetActive(true);
            }

            if (Input.GetMouseButtonDown(1))
            {
                // The ray goes from the mouse through the editor camera, up to 10000 units. The
                // prefab spawns at the hit point with no rotation.
                if (Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 10000))
                {
                    Instantiate(SelectedObject, hit.point, Quaternion.identity);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                if (Physics.Raycast(Camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 10000))
                {
                    if (hit.collider.tag == "Deletable" || hit.collider.tag == "JumpPad" || hit.collider.tag == "Finish" || hit.collider.tag == "Enemy" || hit.collider.tag == "DeadEnemy" || hit.collider.tag == "Explosive")
                    {
                        Destroy(hit.collider.gameObject);
                    }

                    if(hit.collider.tag == "DeadEnemy")
                    {
                        // A DeadEnemy collider also removes its great-grandparent object. This
                        // requires the collider to have at least three ancestors.
                        Destroy(hit.collider.gameObject.transform.parent.gameObject.transform.parent.gameObject.transform.parent.gameObject);
                    }

                    
                }
            }

            // Movement is frame-rate independent at 10 units per second, in the rig's local space.
            float x = Input.GetAxis("Horizontal") * 10f * Time.deltaTime;
            float z = Input.GetAxis("Vertical") * 10f * Time.deltaTime;
            transform.Translate(x, 0, z);

            if(Input.GetKey(KeyCode.Space))
            {
                // Space and Shift move one unit per frame, not scaled by deltaTime. For example,
                // at 60 fps this is 60 units per second.
                transform.Translate(0, 1, 0);
            }

            if (Input.GetKey(KeyCode.LeftShift))
            {
                transform.Translate(0, -1, 0);
            }
            
        }
    }

    IEnumerator fading()
    {
        FadeCanvas.SetTrigger("Appear");

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Re-enables Player and GunLogic and moves the player to SpawnPoint while it is still active.
    /// It then hides the player and restores the editor view and the locked cursor.
    /// </summary>
    public void ExitPlayMode()
    {
        Player.GetComponent<Player>().enabled = true;
        Player.GetComponent<GunLogic>().enabled = true;
        Player.transform.position = SpawnPoint.position;
        CameraEnable.SetActive(true);
        CreatorCanvas.SetActive(true);

        Player.SetActive(false);
        PlaceHolder.SetActive(true);
        isPlayMode = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

}
