/*
 * Plays sound effects through pooled SoundFx objects. PlayFx takes one from the PoolObjectBank on
 * this GameObject and calls Play, which sets the clip and pitch and enables the component.
 * SoundFx.Update then returns the object to the pool once its AudioSource stops playing. Singleton
 * is null until the manager's Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundFx : PoolObject
{
    private AudioSource m_AudioSource;
    
    public override void OnCreatedByPool()
    {
        // New instances sit under the owning bank, at the bank's position.
        transform.parent = PoolObjectBankOwner.transform;
        transform.localPosition = Vector3.zero;
    }

    public override void OnMoveFromPool()
    {
       
    }

    public override void OnMoveToPool()
    {
        m_AudioSource.Stop();
        m_AudioSource.enabled = false;
        enabled = false;
    }

    void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
    }
   
    void Update()
    {
        if (!m_AudioSource.isPlaying)
        {
            enabled = false;
            PoolObjectBankOwner.MoveToPool(this);
        }
    }

    public void Play(AudioClip clip, float pitch = 1.0f)
    {
        m_AudioSource.clip = clip;
        m_AudioSource.pitch = pitch;
        m_AudioSource.enabled = true;
        m_AudioSource.Play();
        enabled = true;
    }
}

[RequireComponent(typeof(PoolObjectBank))]
public class SoundFxManager : MonoBehaviour
{
    private static SoundFxManager s_Instance = null;

    [SerializeField]
    private AudioClip m_PurchaseClip;
    [SerializeField]
    private AudioClip m_LevelUpClip;
    [SerializeField]
    private List<AudioClip> m_ButtonClips = new List<AudioClip>();

    PoolObjectBank m_PoolSoundFx;

    public static SoundFxManager Singleton{
        get{
            return s_Instance;
        }
    }

    void Awake(){
        s_Instance = this;
        m_PoolSoundFx = GetComponent<PoolObjectBank>();
    }

    public void PlayFx(AudioClip clip, float pitchVariation = 0.0f)
    {
        if (GameMusic.Instance().bPlayAudioEffect)
        {
            SoundFx soundFx = m_PoolSoundFx.GetPoolObject() as SoundFx;
            // With a pitchVariation of 0.15 the pitch lands between 0.85 and 1.15; nothing plays
            // while audio effects are turned off.
            soundFx.Play(clip, 1.0f + Random.Range(-pitchVariation, pitchVariation));
        }
    }

    public void PlayButtonFx()
    {
        // The integer Random.Range excludes its maximum, so any clip in the list can be picked;
        // the list needs at least one clip.
        PlayFx(m_ButtonClips[Random.Range(0, m_ButtonClips.Count)], 0.15f);
    }

    public void PlayPurchaseFx()
    {
        PlayFx(m_PurchaseClip);
    }

    public void PlayLevelUpFx()
    {
        PlayFx(m_LevelUpClip);
    }
}
