using UnityEngine;

namespace GalvaNix.EnchantedForest
{
    /// <summary>
    /// A sample of a patch: it plays the notes of its zone (ZoneStart..ZoneEnd, inclusive), at its own
    /// pitch on RootNote.
    /// </summary>
    [System.Serializable]
    public class Clip
    {
        public int ZoneStart = 0;
        public int ZoneEnd = 127;
        public int RootNote = 60;
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool startAtRandomPosition;
    }
}
