/*
 * Checks the main menu and its sub-screens: entering and leaving each screen, level and chapter
 * unlocking, level selection, options saved to PlayerPrefs, cheat toggles, the character bios and
 * the epilogue. The tests call the menu components' public methods directly and read animator
 * bools, toggle states, prefs and the sound lines collected in Host.Output. Output is cleared
 * before a step whenever only that step's lines must be counted.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using Xunit;

public class MenuTests : Checked
{
    [Fact]
    public void MainMenuStartsFreshAndEachScreenPlaysItsSoundAndTrigger()
    {
        Game.Load(0, ("Music", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("SavedLevel"));
        Assert.False(Game.Get<AudioSource>("MusicManager").enabled);
        // Stopped time and a locked cursor are set before reloading the menu, to show that the
        // menu resets both.
        Time.timeScale = 0;
        Cursor.lockState = CursorLockMode.Locked;
        Host.LoadScene(0);
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        var menu = Game.Get<MainMenu>("MainMenu");
        var canvas = Game.Get<Animator>("Canvas");
        foreach (var screen in new[] { "Options", "Levels", "Credits", "Arenas", "Hardcore", "ActualLevels" })
        {
            Host.Output.Clear();
            // The open and Back methods are looked up by name, so each must be a public MainMenu
            // method. Each must set its Enter or Exit animator bool and emit exactly one sound
            // line, Select or Cancel.
            typeof(MainMenu).GetMethod(screen).Invoke(menu, null);
            Assert.True(canvas.GetBool("Enter" + screen));
            Assert.Equal(new[] { "sound Select" }, Host.Output.FindAll(l => l.StartsWith("sound")));
            Host.Output.Clear();
            typeof(MainMenu).GetMethod(screen + "Back").Invoke(menu, null);
            Assert.True(canvas.GetBool("Exit" + screen));
            Assert.Equal(new[] { "sound Cancel" }, Host.Output.FindAll(l => l.StartsWith("sound")));
        }
        // Arenas and ActualLevels set gamemode 1. Hardcore sets gamemode 2 and seeds 20 health and
        // weapon 1.
        menu.Arenas();
        Assert.Equal(1, PlayerPrefs.GetInt("Gamemode"));
        menu.Hardcore();
        Assert.Equal((20f, 1, 2), (PlayerPrefs.GetFloat("Health"), PlayerPrefs.GetInt("Weapon"), PlayerPrefs.GetInt("Gamemode")));
        menu.ActualLevels();
        Assert.Equal(1, PlayerPrefs.GetInt("Gamemode"));
        // The three link methods each log one opening line.
        menu.OpenChannel();
        menu.OpenDiscord();
        menu.OpenItch();
        Assert.Equal(3, Host.Output.FindAll(l => l.StartsWith("open https://")).Count);
        menu.QuitGame();
        Assert.True(Host.Quit);
    }

    [Fact]
    public void LevelButtonsOpenBelowSavedLevelAndHardcoreButtonsUpToSavedChapter()
    {
        // SavedLevel 3 opens the first three of five level buttons; SavedChapter 1 opens the first
        // two of three hardcore buttons.
        Game.Load(0, ("SavedLevel", 3), ("SavedChapter", 1));
        var menu = Game.Get<MainMenu>("MainMenu");
        menu.Levels();
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(menu.Buttons, b => b.interactable));
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(menu.HardcoreButtons, b => b.interactable));

        PlayerPrefs.SetInt("SavedLevel", 5);
        PlayerPrefs.SetInt("SavedChapter", 2);
        // With Special set, the raised prefs of 5 and 2 still do not open the last button of
        // either list; clearing Special does.
        menu.Special = true;
        menu.Levels();
        Assert.False(menu.Buttons[4].interactable);
        Assert.False(menu.HardcoreButtons[2].interactable);
        menu.Special = false;
        menu.Levels();
        Assert.True(menu.Buttons[4].interactable);
        Assert.True(menu.HardcoreButtons[2].interactable);
    }

    [Fact]
    public void LevelSelectPlaysTheSoundFadesAndLoadsTheSceneOneSecondLater()
    {
        Game.Load(0, ("Gamemode", 1));
        var selector = Game.Get<LevelSelector>("LevelSelector");
        // Selecting level 5 keeps gamemode 1, plays the sound and starts the fade. The scene is
        // still 0 after 45 frames and is 5 by 55.
        selector.SelectLevel(5);
        Assert.Equal(1, PlayerPrefs.GetInt("Gamemode"));
        Assert.Equal(1, Game.Heard("sound LevelNoise"));
        Assert.True(Game.Get<Animator>("Fade").GetBool("Appear"));
        Host.Frame(45);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Frame(10);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);

        Game.Load(0, ("Gamemode", 1));
        // Selecting scene 32, the map creator, switches gamemode to 3.
        Game.Get<LevelSelector>("LevelSelector").SelectLevel(32);
        Assert.Equal(3, PlayerPrefs.GetInt("Gamemode"));
    }

    [Fact]
    public void OptionsSeedShowAndSaveTheirControlsEachFrame()
    {
        // With no prefs seeded, the options menu writes the defaults Music 1, Yaxis 0 and
        // Sensitivity 60, and sets quality level 2.
        Game.Load(0);
        var options = Game.Get<OptionsMenu>("OptionsMenu");
        Assert.Equal((1, 0, 60f), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Yaxis"), PlayerPrefs.GetFloat("Sensitivity")));
        Assert.Equal(60, options.SensitivitySlider.value);
        Assert.True(options.MusicToggle.isOn && options.GraphicsToggle.isOn && !options.YAxisToggle.isOn);
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        options.SensitivitySlider.value = 25;
        options.MusicToggle.isOn = false;
        options.GraphicsToggle.isOn = false;
        options.YAxisToggle.isOn = true;
        // One frame is enough for the new control values to be saved and applied: music off and
        // quality 0.
        Host.Frame();
        Assert.Equal((25f, 0, 1, 1), (PlayerPrefs.GetFloat("Sensitivity"), PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Graphics"), PlayerPrefs.GetInt("Yaxis")));
        Assert.False(options.Music.enabled);
        Assert.Equal(0, QualitySettings.GetQualityLevel());

        // Reloading the scene reads the saved values back into the controls.
        Host.LoadScene(0);
        Host.Frame();
        options = Game.Get<OptionsMenu>("OptionsMenu");
        Assert.True(!options.MusicToggle.isOn && !options.GraphicsToggle.isOn && options.YAxisToggle.isOn);
        Assert.Equal(25, options.SensitivitySlider.value);

        options.ToggleFullscreen();
        Assert.False(Screen.fullScreen);
        options.ToggleFullscreen();
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void CheatTogglesMirrorTheirPrefs()
    {
        // Cheat4 at 7 does not show as on, so only 1 counts as enabled. After a frame every toggle
        // is written back as 1 or 0.
        Game.Load(0, ("Cheat2", 1), ("Cheat4", 7));
        var cheats = Game.Get<CheatsMenu>("CheatsMenu");
        Assert.True(cheats.JumpToggle.isOn);
        Assert.False(cheats.SpeedToggle.isOn || cheats.AmmoToggle.isOn || cheats.InvincibilityToggle.isOn);
        cheats.SpeedToggle.isOn = true;
        cheats.JumpToggle.isOn = false;
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { "Cheat1", "Cheat2", "Cheat3", "Cheat4" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void BiosStepThroughTheCharactersWrappingAtBothEndsWithOneModelShown()
    {
        Game.Load(0);
        var bios = Game.Get<BiosManager>("Bios");
        Assert.Equal("Grunt", bios.NameText.text);
        // Three PreviousCharacter calls from Grunt wrap back through Warden and Sniper to Grunt,
        // and three NextCharacter calls go the other way. Each step must show the matching name
        // and description and exactly one of the three models.
        string[] expected = { "Warden", "Sniper", "Grunt", "Sniper", "Warden", "Grunt" };
        for (int i = 0; i < expected.Length; i++)
        {
            if (i < 3) bios.PreviousCharacter(); else bios.NextCharacter();
            int c = System.Array.IndexOf(bios.Names, expected[i]);
            Assert.Equal(expected[i], bios.NameText.text);
            Assert.Equal(bios.Descriptions[c], bios.DescriptionText.text);
            Assert.Equal(new[] { c }, Enumerable.Range(0, 3).Where(m => bios.Models[m].activeSelf));
        }
    }

    [Fact]
    public void EpilogueFreesTheCursorAndFadesBackToTheMenu()
    {
        // The epilogue frees a locked cursor on load. MainMenu starts the fade and reaches scene 0
        // within 52 frames.
        Game.Load(31);
        Cursor.lockState = CursorLockMode.Locked;
        Host.LoadScene(31);
        Host.Frame();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Game.Get<Epilogue>("Epilogue").MainMenu();
        Assert.True(Game.Get<Animator>("Fade").GetBool("Appear"));
        Host.Frame(52);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
