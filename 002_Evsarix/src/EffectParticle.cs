/*
 * Turns emission on or off for each assigned particle system, skipping empty array slots.
 */
using UnityEngine;

public class EffectParticle : MonoBehaviour {

    public ParticleSystem[] particleSystems;

    public void enable(bool b)
    {
        foreach (ParticleSystem ps in particleSystems)
        {
            if (ps != null)
            {
                ps.enableEmission = b;
            }
        }
    }
}
