using UnityEngine;

namespace GalvaNix.EnchantedForest
{
    public static class SamplerUtils
    {
        /// <summary>
        /// Amplitude of a note from its velocity (0..1): with no sensitivity every note plays at full
        /// amplitude, with a sensitivity of 1 the amplitude is the velocity.
        /// </summary>
        public static float GetAmp(float velocity, float velocitySensitivity)
        {
            return Mathf.Lerp(1f, Mathf.Clamp01(velocity), velocitySensitivity);
        }

        /// <summary>
        /// Playback rate that moves a sample recorded at rootNote to note: 2^(semitones/12).
        /// </summary>
        public static float SemitonesToRatio(int note, int rootNote)
        {
            return (float)System.Math.Pow(2.0, (note - rootNote) / 12.0);
        }

        /// <summary>
        /// value moved at random by up to amount either way.
        /// </summary>
        public static float Randomize(float value, float amount)
        {
            return value + Random.Range(-amount, amount);
        }
    }
}
