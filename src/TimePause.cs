/*
 * Freezes game time pauseDelay seconds after a pause, and on unpause cancels any pending freeze
 * and restores the saved time scale.
 */
using UnityEngine;

public class TimePause : MonoBehaviour, IPausable
{
    private float timeScale;
    public float pauseDelay = 0.3f;

    public void OnUnPause() {
        Debug.Log("TimePause.OnUnPause");
        CancelInvoke("StopTime");
        Time.timeScale = timeScale;
    }
    public void OnPause() {
        Debug.Log("TimePause.OnPause");
        timeScale = Time.timeScale;
        Invoke("StopTime", pauseDelay);
        
    }

    private void StopTime() {
        Time.timeScale = 0;
    }
}
