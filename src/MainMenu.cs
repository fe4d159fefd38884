/*
 * Drives the title screen: each public method plays a select or cancel sound at the camera and
 * fires an Animator trigger that slides the canvas between panels. It also shares PlayerPrefs
 * state with the game scenes. It seeds "SavedLevel" and reads it with "SavedChapter" to unlock
 * level buttons, and writes "Gamemode", "Health" and "Weapon" before a mode is entered. It reads
 * the "Music" flag that OptionsMenu stores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Played for forward navigation, while CancelNoise is played for every back action and for
    /// quitting.
    /// </summary>
    public AudioClip SelectNoise;
    public AudioClip CancelNoise;
    public GameObject ThisMenu;
    public GameObject OptionsMenu;
    public GameObject LevelMenu;
    public GameObject CreditsMenu;
    /// <summary>
    /// Position where every menu sound is played, so the clips are heard at full volume from the
    /// listener.
    /// </summary>
    public Transform CameraTransform;
    public AudioSource Music;
    /// <summary>
    /// Animator whose Enter/Exit triggers move the panels; the panel GameObject fields above are
    /// not touched by this class.
    /// </summary>
    public Animator CanvasMover;
    /// <summary>
    /// Level buttons in unlock order: index i is enabled when i is less than "SavedLevel".
    /// </summary>
    public Button[] Buttons;
    public Button[] HardcoreButtons;
    /// <summary>
    /// When true, Levels leaves every button's interactable state as set in the scene.
    /// </summary>
    public bool Special;
    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale survives scene loads, so it is reset here in case a game scene left time
        // slowed or stopped.
        Time.timeScale = 1f;
        if (!PlayerPrefs.HasKey("SavedLevel"))
        {
            // Seeding 1 means index 0 passes the "less than SavedLevel" test in Levels, so the
            // first level is always open on a fresh install.
            PlayerPrefs.SetInt("SavedLevel", 1);
        }
        Cursor.lockState = CursorLockMode.None;
        // A missing "Music" key reads as 0, so music stays off until OptionsMenu has stored its
        // default of 1.
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            Music.enabled = true;
        }
        else
        {
            Music.enabled = false;
        }
    }
    public void Options()
    {
        Debug.Log("Options");
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        CanvasMover.SetTrigger("EnterOptions");
        
    }
    public void Levels()
    {
        if (!Special)
        {
            foreach (Button button in Buttons)
            {
                // Recovers the button's position in the array for the unlock test. Example: with
                // SavedLevel 3, indices 0, 1 and 2 are enabled and the rest disabled.
                int loopnumber = System.Array.IndexOf(Buttons, button);
                if (loopnumber < PlayerPrefs.GetInt("SavedLevel"))
                {
                    button.interactable = true;
                }
                else
                {
                    button.interactable = false;
                }
            }
            foreach (Button button in HardcoreButtons)
            {
                int loopnumber = System.Array.IndexOf(HardcoreButtons, button);
                // Uses "less or equal", unlike the level loop, and a missing "SavedChapter" reads
                // as 0. Chapter 0 therefore enables button 0 only, and chapter 2 enables buttons 0
                // to 2.
                if (loopnumber <= PlayerPrefs.GetInt("SavedChapter"))
                {
                    button.interactable = true;
                }
                else
                {
                    button.interactable = false;
                }
            }
        }
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        CanvasMover.SetTrigger("EnterLevels");
    }

    public void QuitGame()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        Application.Quit();
    }
    public void OptionsBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitOptions");
    }
    public void LevelsBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitLevels");
    }
    public void CreditsBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitCredits");
    }
    public void Credits()
    {
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        CanvasMover.SetTrigger("EnterCredits");
    }
    public void ActualLevelsBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitActualLevels");
    }
    public void ActualLevels()
    {
        // Gamemode 1 is the mode in which Player records level progress into "SavedLevel".
        PlayerPrefs.SetInt("Gamemode", 1);
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        CanvasMover.SetTrigger("EnterActualLevels");
    }
    public void HardcoreBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitHardcore");
    }

    public void Hardcore()
    {
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        // Starting values for a hardcore run. Player overwrites them with its current weapon and
        // health when it reaches a Finish object in Gamemode 2.
        PlayerPrefs.SetFloat("Health", 20);
        PlayerPrefs.SetInt("Weapon", 1);
        PlayerPrefs.SetInt("Gamemode", 2);
        CanvasMover.SetTrigger("EnterHardcore");
    }
    public void Arenas()
    {
        AudioSource.PlayClipAtPoint(SelectNoise, CameraTransform.position);
        PlayerPrefs.SetInt("Gamemode", 1);
        CanvasMover.SetTrigger("EnterArenas");
    }
    public void ArenasBack()
    {
        AudioSource.PlayClipAtPoint(CancelNoise, CameraTransform.position);
        CanvasMover.SetTrigger("ExitArenas");
    }
    public void OpenChannel()
    {
        // Opens a fixed web address through the platform's default handler; no sound or panel
        // change.
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
    public void OpenDiscord()
    {
        Application.OpenURL("https://discord.gg/EXAMPLE_INVITE");
    }
    public void OpenItch()
    {
        Application.OpenURL("https://games.example");
    }
}
