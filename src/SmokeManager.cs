/*
 * Holds inspector references to a smoke object and a music source, with no behaviour.
 */
using UnityEngine;

public class SmokeManager : MonoBehaviour
{
    public GameObject Smoke;
    public AudioSource Music;
}
