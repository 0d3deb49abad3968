/*
 * Gives a GUITexture press feedback and a click sound. Alpha drops to 0.25 while InputManager
 * reports the pointer over it and returns to 1 on exit, and a click plays the next clip from
 * GameMusic's rotation.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour
{
    GUITexture m_GUITexture = null;

    // Use this for initialization
    void Start()
    {
        m_GUITexture = GetComponent<GUITexture>();
    }

    void OnCustomMouseEnter()
    {
        Color color = m_GUITexture.color;
        color.a = 0.25f;
        m_GUITexture.color = color;
    }

    void OnCustomMouseExit()
    {
        Color color = m_GUITexture.color;
        color.a = 1f;
        m_GUITexture.color = color;
    }

    void OnCustomMouseUpAsButton()
    {
        AudioClip clip = GameMusic.Instance().GetAudioOnUpAsButton();
        if (clip)
        {
            GameMusic.Instance().PlayAudioEffect(clip);
        }
    }
}
