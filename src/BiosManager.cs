/*
 * Steps through parallel arrays of names, descriptions and models, wrapping around at both ends.
 * One index reads all three arrays, so they must be the same length, and Start shows entry 0.
 */
using UnityEngine;
using TMPro;

public class BiosManager : MonoBehaviour
{
    public string[] Names;
    public string[] Descriptions;
    public GameObject[] Models;

    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DescriptionText;

    /// <summary>
    /// Defaults to 0, which matches the entry Start displays.
    /// </summary>
    int CurrentCharacter;
    // Start is called before the first frame update
    void Start()
    {
        NameText.text = Names[0];
        DescriptionText.text = Descriptions[0];
        Models[0].SetActive(true);
    }

    public void NextCharacter()
    {
        CurrentCharacter++;
        // Past the last entry it wraps back to 0. For example, with 3 names the index goes from 2
        // to 3 and is reset to 0.
        if(CurrentCharacter > Names.Length-1)
        {
            CurrentCharacter = 0;
        }

        RefreshBio(CurrentCharacter);
    }

    public void PreviousCharacter()
    {
        CurrentCharacter--;
        if (CurrentCharacter < 0)
        {
            CurrentCharacter = Names.Length-1;
        }

        RefreshBio(CurrentCharacter);
    }

    void RefreshBio(int c)
    {
        // Every model is hidden first so that only the chosen one stays active.
        foreach (GameObject model in Models)
        {
            model.SetActive(false);
        }

        Models[c].SetActive(true);
        NameText.text = Names[c];
        DescriptionText.text = Descriptions[c];
    }
}
