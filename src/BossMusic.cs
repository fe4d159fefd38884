/*
 * In scenes with build index 10 or 41, this plays the opening clip. After openingLength seconds it
 * switches the same source to the fight clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossMusic : MonoBehaviour
{
    public AudioSource source;
    public float openingLength;
    public AudioClip opening;
    public AudioClip fight;
    // Start is called before the first frame update
    public void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex == 10 || SceneManager.GetActiveScene().buildIndex == 41)
        {
            source.clip = opening;
            source.Play();
            StartCoroutine(WaitForMMOpening());
        }
    }

    public IEnumerator WaitForMMOpening()
    {
        // The real-time wait ignores Time.timeScale, so a paused game does not delay the switch.
        yield return new WaitForSecondsRealtime(openingLength);

        source.clip = fight;
        source.Play();

    }
}
