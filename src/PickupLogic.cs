/*
 * Holds a weapon name string on a pickup object; it has no behaviour of its own.
 */
using UnityEngine;

public class PickupLogic : MonoBehaviour
{
    public string weapon;
}
