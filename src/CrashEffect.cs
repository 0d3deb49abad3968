/*
 * Crash feedback: StartEffect broadcasts StartShake with 0.15 to the game camera, then plays
 * whichever of the particle system and sound is assigned.
 */
using UnityEngine;

public class CrashEffect : MonoBehaviour 
{
    public ParticleSystem m_ParticleSystem;
    public AudioSource m_AudioSource;

    public void StartEffect()
    {
        GameCamera.Singleton.BroadcastMessage("StartShake", 0.15f);

        if (m_ParticleSystem != null)
        {
            m_ParticleSystem.Play();
        }

        if (m_AudioSource != null && GameMusic.Instance().bPlayAudioEffect)
        {
            m_AudioSource.Play();
        }
    }
}
