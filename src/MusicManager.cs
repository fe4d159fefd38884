/*
 * Single music player that survives scene loads and picks its clip from the active scene's build
 * index. Scene 0 plays the title theme. Scene 10 plays an opening clip and then switches to its
 * loop, and scenes 20 and 30 have their own themes. Every other scene plays ambience. Each frame
 * it also moves to the main camera so the AudioSource stays at the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public AudioClip TitleTheme;
    public AudioClip Ambience;
    public AudioClip MissileManTheme;
    public AudioClip MissileManOpening;
    public AudioClip SkybaseTheme;
    public AudioClip WardenTheme;
    /// <summary>
    /// Seconds of real time before the scene 10 opening hands over to the loop; should match the
    /// opening clip's length.
    /// </summary>
    public float OpeningLength;
    // The manager kept from an earlier scene; a scene that holds its own replaces it, so only one plays.
    static MusicManager kept;
    void Awake()
    {
        if (kept != null)
        {
            Destroy(kept.gameObject);
        }
        kept = this;
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        AudioSource MusicPlayer = GetComponent<AudioSource>();
        // Needs an object tagged "MainCamera" in every scene.
        transform.position = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        if(SceneManager.GetActiveScene().buildIndex == 0 && MusicPlayer.clip != TitleTheme)
        {
            MusicPlayer.clip = TitleTheme;
            MusicPlayer.Play();
        }
        else if (SceneManager.GetActiveScene().buildIndex == 10 && MusicPlayer.clip != MissileManTheme)
        {
            // Inside this branch the clip is either the opening or something else. The coroutine
            // starts only on the switch to the opening, so it is not restarted every frame while
            // the opening plays.
            if (MusicPlayer.clip != MissileManOpening)
            {
                MusicPlayer.clip = MissileManOpening;
                MusicPlayer.Play();
                StartCoroutine(WaitForMMOpening());
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 20 && MusicPlayer.clip != SkybaseTheme)
        {
            MusicPlayer.clip = SkybaseTheme;
            MusicPlayer.Play();
        }
        else if (SceneManager.GetActiveScene().buildIndex == 30 && MusicPlayer.clip != WardenTheme)
        {
            MusicPlayer.clip = WardenTheme;
            MusicPlayer.Play();
        }
        else if (SceneManager.GetActiveScene().buildIndex != 0 && SceneManager.GetActiveScene().buildIndex != 10 && SceneManager.GetActiveScene().buildIndex != 20 && SceneManager.GetActiveScene().buildIndex != 30)
        {
            if (MusicPlayer.clip != Ambience)
            {
                MusicPlayer.clip = Ambience;
                MusicPlayer.Play();
            }
        }
        
    }
    public IEnumerator WaitForMMOpening()
    {
        AudioSource MusicPlayer = gameObject.GetComponent<AudioSource>();
        // Real-time wait, so a paused game with timeScale 0 does not hold back the switch to the
        // main theme.
        yield return new WaitForSecondsRealtime(OpeningLength);
        MusicPlayer.clip = MissileManTheme;
        MusicPlayer.Play();
    }
}
