/*
 * Options panel that binds UI controls to PlayerPrefs keys. Start seeds missing defaults and loads
 * the stored values into the slider and toggles. Update then writes the UI state back to the same
 * keys every frame. The Music AudioSource is enabled or disabled and the quality level changes at
 * once. MouseLook and the menu scenes read these keys.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;

public class OptionsMenu : MonoBehaviour
{

    public Slider SensitivitySlider;
    public Toggle MusicToggle;
    public AudioSource Music;
    public Toggle GraphicsToggle;
    public Toggle YAxisToggle;
    void Start()
    {
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        if (!PlayerPrefs.HasKey("Yaxis"))
        {
            PlayerPrefs.SetInt("Yaxis", 0);
        }
        // A stored 0 is treated as unset, since GetFloat returns 0 for a missing key, so
        // sensitivity can never stay at 0.
        if (PlayerPrefs.GetFloat("Sensitivity") == 0)
        {
            PlayerPrefs.SetFloat("Sensitivity", 60);
        }
        SensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity");
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            MusicToggle.isOn = true;
        }  
        else
        {
            MusicToggle.isOn = false;
        }
        if (PlayerPrefs.GetInt("Yaxis") == 1)
        {
            YAxisToggle.isOn = true;
        }
        else
        {
            YAxisToggle.isOn = false;
        }
        // "Graphics" 1 means low quality, so the toggle shows off. Any other value, including a
        // missing key, shows it on, which selects high quality.
        if (PlayerPrefs.GetInt("Graphics") == 1)
        {
            GraphicsToggle.isOn = false;
        }
        else
        {
            GraphicsToggle.isOn = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Written every frame, so the stored values always match the controls without a save
        // button.
        PlayerPrefs.SetFloat("Sensitivity", SensitivitySlider.value);
        if (MusicToggle.isOn)
        {
            Music.enabled = true;
            PlayerPrefs.SetInt("Music", 1);
        }
        else
        {
            Music.enabled = false;
            PlayerPrefs.SetInt("Music", 0);
        }
        if (GraphicsToggle.isOn)
        {
            // Indices into the project's quality level list: 2 when the toggle is on, 0 when it is
            // off.
            QualitySettings.SetQualityLevel(2);
            PlayerPrefs.SetInt("Graphics", 2);
        }
        else
        {
            QualitySettings.SetQualityLevel(0);
            PlayerPrefs.SetInt("Graphics", 1);
        }
        if (YAxisToggle.isOn)
        {
            PlayerPrefs.SetInt("Yaxis", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Yaxis", 0);
        }
    }
    public void ToggleFullscreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
}
