/*
 * Reacts to the OnFeverStart message by playing its particle system and, when audio effects are
 * enabled, its sound.
 */
using UnityEngine;

public class FeverEffect : MonoBehaviour 
{
    public ParticleSystem m_ParticleSystem;
    public AudioSource m_AudioSource;

    void OnFeverStart(ShuttlePawn pawn)
    {
        m_ParticleSystem.Play();

        if (GameMusic.Instance().bPlayAudioEffect)
        {
            m_AudioSource.Play();
        }
    }
}
