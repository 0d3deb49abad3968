/*
 * Shows a rate button only when rating is still wanted and the player has at least four levels;
 * otherwise it deactivates itself on enable. With no player controller, only the flag decides. A
 * click clears the flag and opens the store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRate: MonoBehaviour 
{
    Button m_Button;

    void Awake()
    {
        m_Button = GetComponent<Button>();
    }

    void OnEnable()
    {
        // For example, 3 levels hides the button and 4 shows it, as long as the flag is set.
        if ((ShuttlePlayerController.Instance() != null && ShuttlePlayerController.Instance().Pawn.NbLevels < 4) 
            || !App.Singleton.Data.bShouldAskRateUs)
        {
            gameObject.SetActive(false);
        }
        else
        { 
            m_Button.onClick.AddListener(OnClick);
        }
    }

    void OnDisable()
    {
        m_Button.onClick.RemoveListener(OnClick);
    }

    void OnClick()
    {
        App.Singleton.Data.bShouldAskRateUs = false;
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.game");
    }
}
