/*
 * Shows and toggles the sound-effect setting held by GameMusic. Start and each press pick the
 * Image sprite from bPlayAudioEffect, and a press flips that setting, which
 * GameMusic.PlayAudioEffect checks before spawning any effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIAudioEffect : MonoBehaviour
{
    public Sprite m_SpriteAudioOn = null;
    public Sprite m_SpriteAudioOff = null;

    Image m_Image = null;

    void Start()
    {
        m_Image = GetComponent<Image>();
        UpdateBtn();
    }

    void UpdateBtn()
    {
        if (GameMusic.Instance().bPlayAudioEffect == true)
        {
            m_Image.sprite = m_SpriteAudioOn;
        }
        else
        {
            m_Image.sprite = m_SpriteAudioOff;
        }
    }

    public void OnPress()
    {
        GameMusic.Instance().bPlayAudioEffect = !GameMusic.Instance().bPlayAudioEffect;
        UpdateBtn();
    }
}
