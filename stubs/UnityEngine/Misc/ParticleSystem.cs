// Stand-in for the Unity engine: ParticleSystem (play state over its duration, scaled time) and its renderer. Plain .NET, draws nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_PlayOnAwake = true;
        Color m_StartColor = Color.white;
        bool m_Playing;
        float m_PlayStart;

        public uint randomSeed;

        // Written through to the system, so assigning to a copy works as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public MainModule main { get { return new MainModule(this); } }

        // Playing from Play() until Stop(), or until the duration has passed (scaled time) when not looping.
        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_PlayStart < m_Duration); }
        }

        // As in Unity, Play/Stop act on the child systems too; Play leaves a playing system as it is.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (p.isPlaying) continue;
                p.m_Playing = true;
                p.m_PlayStart = Time.time;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false;
        }

        public void Clear() { }

        internal override void EngineAdded()
        {
            if (GetComponent<ParticleSystemRenderer>() == null) gameObject.AddComponent<ParticleSystemRenderer>();
        }

        internal override void EngineAwake()
        {
            if (m_PlayOnAwake)
            {
                m_Playing = true;
                m_PlayStart = Time.time;
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
