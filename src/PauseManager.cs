/*
 * Toggles a pause state from an input action and drives the pause UI from it. Awake builds the
 * input actions and ties the Pause action to DecideAction, which flips between OnPause and
 * OnUnPause. OnEnable and OnDisable switch those actions on and off. Start caches the IPausable
 * components on the pausable object, each pause change is forwarded to them, and Update mirrors
 * isPaused onto the canvas and its animator.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;


public class PauseManager : MonoBehaviour
{
    public GameObject pausable;
    public Canvas pauseCanvas;
    public GameObject DeathMenu;
    private bool isPaused;
    private Animator anim;
    /// <summary>
    /// Filled once in Start from the pausable object, so components added to it later are not
    /// picked up.
    /// </summary>
    private Component[] pausableInterfaces;
    private Component[] quittableInterfaces;

    private GameObject Player;


    private InputManager Controls;

    /// <summary>
    /// Unity calls Awake before OnEnable, so Controls already exists here.
    /// </summary>
    private void OnEnable() {
        Controls.Enable();
    }
    private void OnDisable() {
        Controls.Disable();
    }

    private void Awake() {
        Controls = new InputManager();
        
        Controls.Player.Pause.performed += _ => DecideAction();
    }

    private void DecideAction() {
        if (isPaused) {
            OnUnPause();
        } else {
            OnPause();
        }
    }

    void Start() {
        Player = GameObject.FindGameObjectWithTag("Player");
    
		// An EventSystem is created only when the scene has none.
		if(FindObjectOfType<EventSystem>() == null) {
			//create a generic eventsystem game object that takes care of input tracking
			GameObject eventSystem = new GameObject("EventSystem", typeof(EventSystem));

			//add input module to eventsystem gameobject to interpret input events
			eventSystem.AddComponent<StandaloneInputModule>();
		}

        pausableInterfaces = pausable.GetComponents(typeof(IPausable));
        quittableInterfaces = pausable.GetComponents(typeof(IQuittable));

        anim = pauseCanvas.GetComponent<Animator>();
        pauseCanvas.enabled = false;
    }

    /// <summary>
    /// This runs every frame rather than in OnPause or OnUnPause, so the canvas and the animator's
    /// IsPaused flag always match isPaused.
    /// </summary>
    void Update() {
        pauseCanvas.enabled = isPaused;
        anim.SetBool("IsPaused", isPaused);
    }

    public void OnQuit() {
        Debug.Log("PauseManager.OnQuit");
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void OnUnPause() {
        Debug.Log("PauseManager.OnUnPause");
        isPaused = false;

        Cursor.lockState = CursorLockMode.Locked;

        foreach (IPausable _pausable in pausableInterfaces) {
            if (_pausable != null) {
                _pausable.OnUnPause();
            }
        }
    }

    public void OnPause() {
        // While the death menu is active, pausing does nothing: isPaused stays false and no
        // pausable is told.
        if(!this.DeathMenu.activeSelf)
        {
            Debug.Log("PauseManager.OnPause");
            isPaused = true;

            // Frees the cursor for the menu; OnUnPause locks it again.
            Cursor.lockState = CursorLockMode.None;

            foreach (IPausable _pausable in pausableInterfaces) {
                if (_pausable != null) {
                    _pausable.OnPause();
                }
            }
        }
    }
}
