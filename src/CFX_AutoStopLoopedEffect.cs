/*
 * Counts effectDuration down from each enable. At zero it stops the particle system and its
 * children, and disables any CFX_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    private float d = 0f;

    void OnEnable()
    {
        d = effectDuration;
    }

    void Update()
    {
        if (d > 0f)
        {
            d -= Time.deltaTime;
            // This only passes on the frame the timer crosses zero, so the stop runs once per
            // enable.
            if (d <= 0f)
            {
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate t = gameObject.GetComponent<CFX_Demo_Translate>();
                if (t != null)
                {
                    t.enabled = false;
                }
            }
        }
    }
}
