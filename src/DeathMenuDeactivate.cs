using UnityEngine;

/// <summary>
/// Removes this object when a DeathMenu-tagged object already exists in the scene, so only one copy
/// is kept.
/// </summary>
public class DeathMenuDeactivate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
        if (GameObject.FindGameObjectWithTag("DeathMenu"))
        {
            Destroy(gameObject);
        }
    }

}
