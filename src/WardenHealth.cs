/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class WardenHealth : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
