/*
 * Groups all particle systems and audio sources under this object into one effect, which is
 * stopped on Awake and restarted by Play. Each source's pitch is shifted once by a random offset,
 * so every play of that instance keeps the same offset. The component is enabled only while
 * something plays, and Update turns it off at the end.
 */
using UnityEngine;

namespace Gear.FX
{
    public class gear_SpecialFXManaged : MonoBehaviour
    {
        private ParticleSystem[] m_ParticleSystems;
        private AudioSource[] m_AudioSources;

        /// <summary>
        /// Total width of the random pitch offset, split evenly above and below the starting pitch.
        /// </summary>
        [SerializeField]
        private float m_PitchModulationRange = 0.4f;

        private void Awake()
        {
            m_ParticleSystems = GetComponentsInChildren<ParticleSystem>();
            m_AudioSources = GetComponentsInChildren<AudioSource>();

            foreach (var p in m_ParticleSystems)
            {
                var main = p.main;
                main.playOnAwake = false;
                p.Stop();
            }

            foreach (var a in m_AudioSources)
            {
                float halfRandomRange = m_PitchModulationRange * 0.5f;
                // The offset is added to the existing pitch, so with the default 0.4 a source at
                // 1.0 ends between 0.8 and 1.2.
                a.pitch += Random.Range(-halfRandomRange, halfRandomRange);
                a.playOnAwake = false;
                a.Stop();
            }

            enabled = false;
        }

        public void Play()
        {
            enabled = true;

            foreach (var p in m_ParticleSystems)
            {
                // Clearing first removes particles left from an earlier play, so each play starts
                // fresh.
                p.Clear();
                p.Play();
            }

            foreach (var a in m_AudioSources)
                a.Play();
        }

        /// <summary>
        /// Any system or source still playing keeps the component enabled. Once all have finished,
        /// it disables itself until the next Play.
        /// </summary>
        private void Update()
        {
            foreach (var s in m_ParticleSystems)
            {
                if (s.isPlaying)
                {
                    return;
                }
            }

            foreach (var s in m_AudioSources)
            {
                if (s.isPlaying)
                {
                    return;
                }
            }

            enabled = false;
        }
    }
}
