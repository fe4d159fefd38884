/*
 * Turns col off 0.01 scaled seconds after Start, so the sphere collider is live only briefly after
 * spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeactivateCollider : MonoBehaviour
{
    public SphereCollider col;
    void Start()
    {
        StartCoroutine(DisableCollider());
    }

    private IEnumerator DisableCollider()
    {
        yield return new WaitForSeconds(0.01f);
        col.enabled = false;
    }
}
