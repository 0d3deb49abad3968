using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SocialSignInBtn : MonoBehaviour
{
    private Button m_Button;

	// Use this for initialization
	void Start ()
    {
        // Auto login when start if we already signed in before
        if (Social.localUser.authenticated || App.Singleton.Data.bShouldSignInSocial)
        {
            Destroy(gameObject);
            return;
        }

        m_Button = GetComponent<Button>();
        m_Button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        // don't let the user press the button twice - the GPGS code isn't robust enough for that
        if (!Social.localUser.authenticated)
        {
            if (!SocialSignIn.Instance().IsLogingIn())
            {
                m_Button.interactable = false;
                SocialSignIn.Instance().StartLogin(new SocialSignIn.DelLoginCallback(OnLoginCallback));
            }
        }
    }

    void Update()
    {
        if (Social.localUser.authenticated)
        {
            Destroy(gameObject);
        }
    }

    void OnLoginCallback(bool bSuccess)
    {
        m_Button.interactable = true;
    }
}
