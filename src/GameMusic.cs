/*
 * Singleton that plays background music, ambient sound and one-shot effects, with the on/off
 * settings stored in App.Singleton.Data.Audio. Music alternates between two AudioSources. Play
 * swaps them and starts the new clip silent when the other is still sounding, and Update then
 * crossfades, fades out after Mute, or picks a random next track when nothing plays. PauseGame and
 * ResumeGame drive the fade-out and restart, and m_bMute keeps Update idle between a finished
 * fade-out and the next PlayNextMusic.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    public AudioClip[] m_Musics = null;
    
    public AudioClip[] m_AudioOnUpAsButton = null;

    /// <summary>
    /// Advanced before each read, so the first click sound is element 1 when the array has more
    /// than one clip.
    /// </summary>
    private int m_IndexAudioUpAsButton = 0;

    public GameObject m_ForestGameObject = null;

    private static GameMusic s_Instance = null;

    /// <summary>
    /// Set by a flat-level PauseGame and cleared only by a flat-level ResumeGame. While it is set,
    /// ordinary resumes restart no music.
    /// </summary>
    private bool m_bFlatLevelNoMusic = false;

    // Music
    public int m_CurrentMusicIndex = -1;

    public GameObject m_AudioEffectPrefab = null;

    public AudioSource m_Source1 = null;
    public AudioSource m_Source2 = null;

    /// <summary>
    /// Current holds the track being played or faded in, and last holds the one being faded out.
    /// Play swaps them.
    /// </summary>
    private AudioSource m_CurrentAudioSource = null;
    private AudioSource m_LastAudioSource = null;

    float m_FadeOffDuration = 1f;
    float m_FadeDuration = 1f;

    // Fade values
    float m_StartTime = 0f;
    /// <summary>
    /// Full volume for both sources, read from m_Source1 in Awake.
    /// </summary>
    float m_InitialVolume = 0;

    bool m_bMute = false;

    bool m_bFadeOff = false;

    public static GameMusic Instance()
    {
        return s_Instance;
    }

    public AudioClip GetAudioOnUpAsButton()
    {
        // Needs a non-empty array. With 3 clips the sequence runs 1, 2, 0, 1.
        m_IndexAudioUpAsButton = (m_IndexAudioUpAsButton + 1) % m_AudioOnUpAsButton.Length;
        return m_AudioOnUpAsButton[m_IndexAudioUpAsButton];
    }

    public bool bPlayAmbient
    {
        get
        {
            return App.Singleton.Data.Audio.bAmbientOn;
        }
        set
        {
            // The forest object is switched only when the value changes, but the setting is stored
            // either way.
            if (App.Singleton.Data.Audio.bAmbientOn != value)
            {
                if (value == true)
                {
                    m_ForestGameObject.SetActive(true);
                }
                else
                {
                    m_ForestGameObject.SetActive(false);
                }
            }

            App.Singleton.Data.Audio.bAmbientOn = value;
        }
    }

    public bool bPlayMusic
    {
        get
        {
            return App.Singleton.Data.Audio.bMusicOn;
        }
        set
        {
            // Turning music on plays the current source's clip, and turning it off stops both
            // sources.
            if (App.Singleton.Data.Audio.bMusicOn != value)
            {
                if (value == true)
                {
                    m_CurrentAudioSource.Play();
                }
                else
                {
                    Stop();
                }
            }

            App.Singleton.Data.Audio.bMusicOn = value;
        }
    }

    public void PauseGame(bool bFlatLevel = false, float fadeOffDuration = 1f)
    {
        if (m_bFlatLevelNoMusic == false && bFlatLevel == true)
        {
            m_bFlatLevelNoMusic = true;
        }

        if (bPlayMusic == true)
        {
            Mute(fadeOffDuration);
        }
    }

    public void ResumeGame(bool bFlatLevel = false)
    {
        if (bPlayMusic == true)
        {
            // For example, PauseGame(true) followed by ResumeGame() keeps silence. A later
            // ResumeGame(true) picks a track and clears the flag.
            if (bFlatLevel == true || (bFlatLevel == false && m_bFlatLevelNoMusic == false))
            {
                PlayNextMusic();

                if (bFlatLevel == true)
                {
                    m_bFlatLevelNoMusic = false;
                }
            }
        }
    }

	#region AudioEffect
    public void PlayAudioEffect(AudioClip clip)
    {
        if (bPlayAudioEffect == true)
        {
            GameObject audioEffectGO = GameObject.Instantiate(m_AudioEffectPrefab);
            AudioEffect audio = audioEffectGO.GetComponent<AudioEffect>();
            audio.PlayEffect(clip);
        }
    }

    public bool bPlayAudioEffect
    {
        get
        {
            return App.Singleton.Data.Audio.bEffectOn;
        }
        set
        {
            App.Singleton.Data.Audio.bEffectOn = value;
        }
    }
    #endregion

	#region Unity method
    public void Awake()
    {
        s_Instance = this;

        // Initial internal values
        m_CurrentAudioSource = m_Source1;
        m_LastAudioSource = m_Source2;
        m_InitialVolume = m_CurrentAudioSource.volume;
        m_ForestGameObject.SetActive(bPlayAmbient);
    }

    public void Play(AudioClip clip)
    {
        // The same clip already playing on the current source is not restarted.
        if (m_CurrentAudioSource.isPlaying == true && m_CurrentAudioSource.clip == clip)
        {
            return;
        }

        AudioSource temp = m_CurrentAudioSource;
        m_CurrentAudioSource = m_LastAudioSource;
        m_LastAudioSource = temp;

        m_CurrentAudioSource.clip = clip;
        m_CurrentAudioSource.time = 0;
        // With music off the clip is only assigned, so a later bPlayMusic = true plays it.
        if (bPlayMusic == true)
        {
            if (m_LastAudioSource.isPlaying == true)
            {
                // Starting silent and recording the start time lets Update crossfade from the
                // previous source.
                m_StartTime = Time.time;
                m_CurrentAudioSource.volume = 0f;
                m_CurrentAudioSource.Play();
            }
            else
            {
                m_CurrentAudioSource.volume = m_InitialVolume;
                m_CurrentAudioSource.Play();
            }
        }
    }

    public void PlayNextMusic()
    {
        if (m_bMute == true)
        {
            Stop();
            m_bMute = false;
        }
        // A fade-out still running (resumed before it ended) must not take the next track with it.
        m_bFadeOff = false;

        int index = 0;
        do
        {
            // Picks a track at random, retrying while it matches the last index unless there is
            // only one track.
            index = Random.Range(0, m_Musics.Length);
        } while (index == m_CurrentMusicIndex && m_Musics.Length > 1);

        Play(m_Musics[index]);
        m_CurrentMusicIndex = index;
    }

    public void Stop()
    {
        if (m_CurrentAudioSource.isPlaying == true)
        {
            m_CurrentAudioSource.Stop();
        }
        // Volumes are reset to full so a later Play does not start from a faded level.
        m_CurrentAudioSource.volume = m_InitialVolume;

        if (m_LastAudioSource.isPlaying == true)
        {
            m_LastAudioSource.Stop();
        }
        m_LastAudioSource.volume = m_InitialVolume;
    }

    public void Mute(float fadeOffDuration)
    {
        m_FadeOffDuration = fadeOffDuration;
        m_bFadeOff = true;
        m_StartTime = Time.time;
    }

    void Update()
    {
        if (m_bMute == true)
        {
            return;
        }

        if (m_bFadeOff == true)
        {
            if (m_CurrentAudioSource.isPlaying == true)
            {
                // For example, with full volume 1 and a 1 s fade, SmoothStep gives 0.5 after 0.5
                // s, so the volume is 0.5. At 0.05 or below the source stops and m_bMute idles
                // Update.
                float time = (Time.time - m_StartTime) / m_FadeOffDuration;
                float volume = Mathf.SmoothStep(0f, m_InitialVolume, time);
                volume = Mathf.Clamp(volume, 0f, m_InitialVolume);
                m_CurrentAudioSource.volume = m_InitialVolume - volume;

                if (m_CurrentAudioSource.volume <= 0.05f)
                {
                    m_CurrentAudioSource.Stop();
                    m_CurrentAudioSource.volume = m_InitialVolume;
                    m_bMute = true;
                    m_bFadeOff = false;
                }
            }
        }
        else if (m_LastAudioSource.isPlaying == true)
        {
            // Crossfade: current rises and last falls along the same SmoothStep curve over
            // m_FadeDuration. Once last reaches 0.05 it stops and current is set to full.
            float time = (Time.time - m_StartTime) / m_FadeDuration;
        
            float volume = Mathf.SmoothStep(0f, m_InitialVolume, time);

            volume = Mathf.Clamp(volume, 0f, m_InitialVolume);

            m_CurrentAudioSource.volume = volume;
            m_LastAudioSource.volume = m_InitialVolume - volume;

            if (m_LastAudioSource.volume <= 0.05f)
            {
                m_LastAudioSource.Stop();

                m_CurrentAudioSource.volume = m_InitialVolume;
            }
        }
        else if (m_CurrentAudioSource.isPlaying == false)
        {
            PlayNextMusic();
        }
    }
    #endregion
}
