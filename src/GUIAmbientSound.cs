/*
 * Shows and toggles the ambient-sound setting held by GameMusic. Start and every press set the
 * Image sprite from bPlayAmbient, and a press flips that setting, which also switches GameMusic's
 * forest object on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIAmbientSound : MonoBehaviour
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
        if (GameMusic.Instance().bPlayAmbient == true)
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
        GameMusic.Instance().bPlayAmbient = !GameMusic.Instance().bPlayAmbient;
        UpdateBtn();
    }
}
