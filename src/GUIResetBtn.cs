/*
 * Turns a text label into a two-tap reset button: the first press arms it with a confirmation
 * prompt, and a second press within three seconds resets app data and reloads the level. The
 * component's enabled flag is the armed state, and Update disarms it after three idle seconds.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIResetBtn : MonoBehaviour
{
    private float m_LastTimeMouseUpAsButton;

    private void Start()
    {
        GetComponent<TextMeshProUGUI>().SetText(LocalizationManager.GetTermTranslation("Menu/Menu_Reset"));
        enabled = false;
    }

    private void Update()
    {
        if (enabled)
        {
            if (m_LastTimeMouseUpAsButton + 3 < Time.time)
            {
                enabled = false;
                GetComponent<TextMeshProUGUI>().SetText(LocalizationManager.GetTermTranslation("Menu/Menu_Reset"));
            }
        }
    }

    public void OnPress()
    {
        // Example: armed at time 10.0, a press at 12.5 passes 10 + 3 > 12.5 and resets; later
        // presses find the component disarmed and only re-arm.
        if (enabled && m_LastTimeMouseUpAsButton + 3 > Time.time)
        {
            App.Singleton.Reset();
            GameAchievementManager.Instance().LoadLevel(true);
            GetComponent<TextMeshProUGUI>().SetText(LocalizationManager.GetTermTranslation("Menu/Menu_Reseted"));
        }
        else if (GetComponent<TextMeshProUGUI>().text != LocalizationManager.GetTermTranslation("Menu/Menu_Reseted"))
        {
            enabled = true;
            GetComponent<TextMeshProUGUI>().SetText(LocalizationManager.GetTermTranslation("Menu/Menu_ResetComfirm"));
        }

        // Every press restarts the three-second window, including one that performs the reset.
        m_LastTimeMouseUpAsButton = Time.time;
    }
}
