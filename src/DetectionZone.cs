using UnityEngine;

/// <summary>
/// Trigger around an enemy; Detected is true while the player is inside it.
/// </summary>
public class DetectionZone : MonoBehaviour
{
    public bool Detected;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Detected = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            Detected = false;
        }
    }
}
