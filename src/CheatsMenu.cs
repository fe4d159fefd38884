/*
 * Keeps four cheat toggles matched to the PlayerPrefs keys Cheat1 to Cheat4, stored as 1 for on
 * and 0 for off. Start creates any missing key as 0 and loads each toggle from its key. Update
 * then writes every toggle state back, so the prefs follow the UI on each frame while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsMenu : MonoBehaviour
{
    public Toggle SpeedToggle;
    public Toggle JumpToggle;
    public Toggle AmmoToggle;
    public Toggle InvincibilityToggle;

    void Start()
    {
        // Missing keys are stored as 0, so on a first run every cheat starts off.
        if (!PlayerPrefs.HasKey("Cheat1"))
        {
            PlayerPrefs.SetInt("Cheat1", 0);
        }

        if (!PlayerPrefs.HasKey("Cheat2"))
        {
            PlayerPrefs.SetInt("Cheat2", 0);
        }

        if (!PlayerPrefs.HasKey("Cheat3"))
        {
            PlayerPrefs.SetInt("Cheat3", 0);
        }

        if (!PlayerPrefs.HasKey("Cheat4"))
        {
            PlayerPrefs.SetInt("Cheat4", 0);
        }

        // Any stored value other than 1 counts as off.
        if (PlayerPrefs.GetInt("Cheat1") == 1)
        {
            SpeedToggle.isOn = true;
        }
        else
        {
            SpeedToggle.isOn = false;
        }

        if (PlayerPrefs.GetInt("Cheat2") == 1)
        {
            JumpToggle.isOn = true;
        }
        else
        {
            JumpToggle.isOn = false;
        }

        if (PlayerPrefs.GetInt("Cheat3") == 1)
        {
            AmmoToggle.isOn = true;
        }
        else
        {
            AmmoToggle.isOn = false;
        }

        if (PlayerPrefs.GetInt("Cheat4") == 1)
        {
            InvincibilityToggle.isOn = true;
        }
        else
        {
            InvincibilityToggle.isOn = false;
        }
    }

    private void Update()
    {
        // Start runs before the first Update, so the toggles already hold the saved values. The
        // first write therefore does not overwrite the prefs with the inspector defaults.
        if (SpeedToggle.isOn)
        {
            PlayerPrefs.SetInt("Cheat1", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Cheat1", 0);
        }

        if (JumpToggle.isOn)
        {
            PlayerPrefs.SetInt("Cheat2", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Cheat2", 0);
        }

        if (AmmoToggle.isOn)
        {
            PlayerPrefs.SetInt("Cheat3", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Cheat3", 0);
        }

        if (InvincibilityToggle.isOn)
        {
            PlayerPrefs.SetInt("Cheat4", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Cheat4", 0);
        }
    }
}
