/*
 * Plays LevelNoise at the main camera and triggers the fade overlay. After one second it loads the
 * requested build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LevelSelector : MonoBehaviour
{
    public Animator FadeScreen;
    public AudioClip LevelNoise;
    public void SelectLevel(int Scene)
    {
        AudioSource.PlayClipAtPoint(LevelNoise, GameObject.FindGameObjectWithTag("MainCamera").transform.position);

        // Only scene 32 also stores Gamemode 3 in PlayerPrefs before loading.
        if(Scene == 32)
            PlayerPrefs.SetInt("Gamemode", 3);

        StartCoroutine(FadeLoad(Scene));
    }

    IEnumerator FadeLoad(int Scene)
    {
        FadeScreen.SetTrigger("Appear");

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(Scene);
    }
}
