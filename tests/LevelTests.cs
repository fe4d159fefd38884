/*
 * Checks level-wide behaviour: pausing, player movement and look, the jump pad, saved progress,
 * and what the finish loads in each gamemode. Most tests load a scene, drive input through
 * Game.Hold and Host, and read the player's position, Time.timeScale, the cursor lock or
 * PlayerPrefs. Finish is shared by the progression tests: it clears every enemy and explosive so
 * the finish opens, stands the player on it, and returns the scene that loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : Checked
{
    /// <summary>
    /// Read on every access so that it tracks the moving player.
    /// </summary>
    static Vector3 At => Game.Player.transform.position;

    [Fact]
    public void PauseStopsTimeAfterTheDelayAndPauseAgainOrResumeRestoresIt()
    {
        Game.Load(1);
        var pause = Game.Get<PauseManager>("PauseManager");
        var canvas = Game.Get<Canvas>("PauseCanvas");
        Assert.NotNull(Object.FindObjectOfType<EventSystem>());
        Game.Hold(KeyCode.Escape);
        // Escape shows the pause canvas at once, but time keeps running for the first 5 frames and
        // has stopped by frame 20.
        Host.Frame(5);
        Assert.True(canvas.enabled && canvas.GetComponent<Animator>().GetBool("IsPaused"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(1, Time.timeScale);
        Host.Frame(15);
        Assert.Equal(0, Time.timeScale);
        Game.Hold(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Frame();
        Assert.False(canvas.enabled);
        // Two Escapes in a row resume before the delay ends, so time never stops.
        Game.Hold(KeyCode.Escape);
        Game.Hold(KeyCode.Escape);
        Host.Frame(20);
        Assert.Equal(1, Time.timeScale);

        Game.Hold(KeyCode.Escape, 20);
        // OnUnPause from a paused state restores time directly.
        pause.OnUnPause();
        Assert.Equal(1, Time.timeScale);

        // While the death menu is active, Escape neither shows the canvas nor stops time.
        pause.DeathMenu.SetActive(true);
        Game.Hold(KeyCode.Escape, 20);
        Assert.False(canvas.enabled);
        Assert.Equal(1, Time.timeScale);

        // AppQuit is fetched before OnQuit changes the scene to 0.
        var quit = GameObject.Find("Pausable").GetComponent<AppQuit>();
        pause.OnQuit();
        Host.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        quit.OnQuit();
        Assert.True(Host.Quit);
    }

    [Fact]
    public void PlayerWalksRelativeToFacingJumpsWhenGroundedAndLooksWithTheMouse()
    {
        // With sensitivity 60, 25 frames of W move the player about 5 units along z. The pistol's
        // blend is 10 while moving and back to 0 after 20 idle frames.
        Game.Load(1, ("Sensitivity", 60f));
        Game.Hold(KeyCode.W, 25);
        Assert.InRange(At.z, 4.5f, 5.1f);
        Assert.Equal(10f, Game.Get<Animator>("Pistol").GetFloat("Blend"));
        Assert.True(Game.Heard("sound Footstep") >= 1);
        Host.Frame(20);
        Assert.Equal(0f, Game.Get<Animator>("Pistol").GetFloat("Blend"));

        // A 75-unit mouse move turns the player to face +x, so the same walk now advances x.
        Host.MoveMouse(75, 0);
        Host.Frame();
        Game.Hold(KeyCode.W, 25);
        Assert.InRange(At.x, 4.5f, 5.1f);

        // The second Space comes while airborne and must not add a jump: upward speed stays below
        // 5.5.
        Game.Hold(KeyCode.Space);
        Host.Frame(5);
        Assert.True(At.y > 1.5f);
        Game.Hold(KeyCode.Space);
        Assert.True(Game.Player.GetComponent<Rigidbody>().velocity.y < 5.5f);
        // Output is cleared so that the single Land line counted below comes from this landing
        // only.
        Host.Output.Clear();
        Host.Frame(60);
        Assert.InRange(At.y, 0.99f, 1.01f);
        Assert.Equal(1, Game.Heard("animator PlayerCamera Land"));

        var camera = Game.Get<Transform>("PlayerCamera");
        // 500 units of upward mouse motion pitch the camera straight up; after Yaxis is set to 1,
        // the same motion pitches it straight down.
        Host.MoveMouse(0, 500);
        Host.Frame();
        Assert.True((camera.forward - Vector3.up).magnitude < 0.01f);
        PlayerPrefs.SetInt("Yaxis", 1);
        Host.MoveMouse(0, 500);
        Host.Frame();
        Assert.True((camera.forward - Vector3.down).magnitude < 0.01f);
    }

    [Fact]
    public void JumpPadThrowsThePlayerUp()
    {
        Game.Load(1);
        Game.Player.transform.position = new Vector3(-4, 1.6f, 3);
        Host.Frame(20);
        Assert.True(At.y > 3);
        Assert.Equal(1, Game.Heard("sound JumpPad"));
    }

    [Fact]
    public void StartingALevelInGamemodeOneRaisesSavedLevelBelowSceneThirtyThree()
    {
        // Gamemode 1 raises SavedLevel from 3 to the loaded 5. Scene 33, or gamemode 2, leaves it
        // at 3.
        Game.Load(5, ("Gamemode", 1), ("SavedLevel", 3));
        Assert.Equal(5, PlayerPrefs.GetInt("SavedLevel"));
        Game.Load(33, ("Gamemode", 1), ("SavedLevel", 3));
        Assert.Equal(3, PlayerPrefs.GetInt("SavedLevel"));
        Game.Load(5, ("Gamemode", 2), ("Weapon", 1), ("SavedLevel", 3));
        Assert.Equal(3, PlayerPrefs.GetInt("SavedLevel"));
    }

    /// <summary>
    /// The check at 10 frames shows that the next scene is not loaded straight away; the index is
    /// read again after 50 more frames.
    /// </summary>
    static int Finish(int scene, params (string, object)[] prefs)
    {
        Game.Load(scene, prefs);
        foreach (var tag in new[] { "Enemy", "Explosive" })
            foreach (var g in GameObject.FindGameObjectsWithTag(tag)) Object.Destroy(g);
        Game.Player.transform.position = new Vector3(0, 1.6f, 20);
        Host.Frame(10);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Host.Frame(50);
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void FinishLoadsTheNextLevelOrTheMenuAtTheEndOfAModeOrChapter()
    {
        // In gamemode 1, scene 1 leads to 2 and saves it, scene 10 leads to 11, and scene 38 ends
        // at the menu. In gamemode 2, chapter ends 10 and 20 return to the menu and set
        // SavedChapter to 1 and 2, and an existing 2 is not lowered.
        Assert.Equal(2, Finish(1, ("Gamemode", 1)));
        Assert.Equal(2, PlayerPrefs.GetInt("SavedLevel"));
        Assert.Equal(0, Finish(38, ("Gamemode", 1)));
        Assert.Equal(0, Finish(10, ("Gamemode", 2), ("Weapon", 1), ("Health", 20f)));
        Assert.Equal(1, PlayerPrefs.GetInt("SavedChapter"));
        Assert.Equal(0, Finish(10, ("Gamemode", 2), ("Weapon", 1), ("Health", 20f), ("SavedChapter", 2)));
        Assert.Equal(2, PlayerPrefs.GetInt("SavedChapter"));
        Assert.Equal(0, Finish(20, ("Gamemode", 2), ("Weapon", 1), ("Health", 20f)));
        Assert.Equal(2, PlayerPrefs.GetInt("SavedChapter"));
        Assert.Equal(11, Finish(10, ("Gamemode", 1)));
    }

    [Fact]
    public void HardcoreCarriesTheWeaponAndHealthToTheNextLevel()
    {
        // Hardcore from the menu seeds the prefs. The level starts with 20 health and gun 1, the
        // UZI pickup is taken, health is set to 13 and the finish is reached. Both the saved prefs
        // and the next level's gun, health and 30 rounds must reflect that.
        Game.Load(0);
        Game.Get<MainMenu>("MainMenu").Hardcore();
        Host.LoadScene(4);
        Host.Frame();
        Assert.Equal((20f, 1), (Game.Gun.health, Game.Player.GetComponent<Player>().GunID));
        Game.Player.transform.position = new Vector3(3, 1, 3);
        Host.Frame();
        Game.Gun.health = 13;
        Game.Player.transform.position = new Vector3(0, 1.6f, 20);
        Host.Frame(60);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal((13f, 2), (PlayerPrefs.GetFloat("Health"), PlayerPrefs.GetInt("Weapon")));
        Assert.Equal((13f, 2, 30f), (Game.Gun.health, Game.Player.GetComponent<Player>().GunID, Game.Gun.ammo));
        Assert.True(Game.Get<Transform>("UZI").gameObject.activeSelf);
        Assert.Null(GameObject.Find("Pistol"));
    }
}
