/*
 * Shows and toggles the music setting held by GameMusic. Start and each press pick the Image
 * sprite from bPlayMusic, and a press flips that setting, which starts the current track or stops
 * both music sources.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMusic : MonoBehaviour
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
        if (GameMusic.Instance().bPlayMusic == true)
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
        GameMusic.Instance().bPlayMusic = !GameMusic.Instance().bPlayMusic;
        UpdateBtn();
    }
}
