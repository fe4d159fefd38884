/*
 * Spins the object two degrees about its local z axis each physics step.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{

    void FixedUpdate() {

        transform.Rotate(0, 0, 2, Space.Self);

    }
}
