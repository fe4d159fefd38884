/*
 * Unlocks the cursor on start. MainMenu plays the fade trigger, waits one scaled second for the
 * animation, then loads build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Epilogue : MonoBehaviour
{
    public Animator fade;
    // Start is called before the first frame update
    void Start()
    {
            Cursor.lockState = CursorLockMode.None;
    }


    public void MainMenu()
    {
        StartCoroutine(fading(0));
    }

    /// <summary>
    /// Any build index can be passed here; MainMenu passes 0.
    /// </summary>
    public IEnumerator fading(int scene)
    {
        fade.SetTrigger("Appear");

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(scene);
    }
}
