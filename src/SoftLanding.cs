/*
 * Plays the assigned landing particle system when StartEffect is called.
 */
using UnityEngine;

public class SoftLanding : MonoBehaviour 
{
    public ParticleSystem m_ParticleSystem;

    public void StartEffect()
    {
        m_ParticleSystem.Play();
    }
}
