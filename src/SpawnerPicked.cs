/*
 * Once OnPickedUp is called, plays an optional particle burst and, when audio effects are on, an
 * optional sound. It then destroys its GameObject when neither the ParticleSystem nor the
 * AudioSource found on that GameObject is still playing.
 */
using UnityEngine;

public class SpawnerPicked : MonoBehaviour
{
    public ParticleSystem m_ParticleSystem;
    public AudioSource m_AudioSource;
    private bool m_bPickedUp;

    private void OnPickedUp()
    {
        m_bPickedUp = true;
        if (m_ParticleSystem != null)
        {
            m_ParticleSystem.Play();
        }

        if (m_AudioSource != null && GameMusic.Instance().bPlayAudioEffect)
        {
            m_AudioSource.Play();
        }
    }

    private void Update()
    {
        if (!m_bPickedUp)
            return;

        if (GetComponent<ParticleSystem>() == null || !GetComponent<ParticleSystem>().isPlaying)
        {
            if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
