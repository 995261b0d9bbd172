/*
 * Scales every child particle system once at start, for resizing an effect without editing each
 * system.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour {

    public float multiplier = 1.0f;

    // Use this for initialization
    void Start ()
    {
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem system in systems)
        {
            system.startSize *= multiplier;
            system.startSpeed *= multiplier;
            // Lifetime uses the midpoint of multiplier and 1, so 2 gives 1.5 times and 0.5 gives
            // 0.75 times.
            system.startLifetime *= Mathf.Lerp(multiplier, 1.0f, 0.5f);
            // Removes particles already emitted at the old scale.
            system.Clear();
        }
    }
}
