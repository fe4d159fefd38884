using UnityEngine;

/// <summary>
/// Quits the application
/// </summary>
public class AppQuit : MonoBehaviour, IQuittable 
{
    /// <summary>
    /// Called when the user presses the quit button.
    /// </summary>
    public void OnQuit()
    {
        // Logs the call because Quit has no effect in the editor.
        Debug.Log("AppQuit.Quit");
        Application.Quit();
    }
}
