// Stand-in for the Unity engine: AudioSource / AudioClip (play state kept in real time, no sound). Plain .NET, draws nothing.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // Audio runs in real time (Time.realtimeSinceStartup): a clip plays for length/pitch seconds, a looping
    // one until stopped. A disabled source or one on an inactive object neither starts nor keeps playing.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float panStereo;     // kept only: nothing is heard
        float m_Pitch = 1f;
        bool m_Playing;
        float m_Offset;     // clip time at m_Start
        float m_Start;      // real time the offset was taken

        static float Now { get { return Time.realtimeSinceStartup; } }

        bool Live { get { return enabled && gameObject.activeInHierarchy; } }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Offset = RawTime; m_Start = Now; m_Pitch = value; }
        }

        float RawTime { get { return m_Playing ? m_Offset + (Now - m_Start) * System.Math.Abs(m_Pitch) : m_Offset; } }

        public float time
        {
            get
            {
                float t = RawTime, len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : System.Math.Min(t, len);
            }
            set { m_Offset = value; m_Start = Now; }
        }

        public bool isPlaying
        {
            get
            {
                if (m_Playing && (!Live || clip == null || (!loop && RawTime >= clip.length)))
                {
                    m_Playing = false;
                    m_Offset = 0f;
                }
                return m_Playing;
            }
        }

        public void Play()
        {
            if (!Live) return;
            if (m_Playing) m_Offset = 0f;
            m_Playing = true;
            m_Start = Now;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Offset = 0f;
        }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip != null) Play();
        }
    }
}
