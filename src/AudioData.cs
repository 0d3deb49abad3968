/*
 * Serializable set of three audio on/off flags, all true by default, which Reset restores.
 */
using UnityEngine;

[System.Serializable]
public class AudioData
{
    public bool bAmbientOn = true;
    public bool bMusicOn = true;
    public bool bEffectOn = true;

    public void Reset()
    {
        bAmbientOn = true;
        bMusicOn = true;
        bEffectOn = true;
    }
}
