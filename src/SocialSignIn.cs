/*
 * Signs the local user into Google Play Games through Unity's Social API, either at startup when a
 * saved flag asks for it or on demand. A busy flag is set before authentication and cleared after
 * its callback, which blocks overlapping attempts. On success the flag is saved, scores are
 * reported and achievements are updated.
 */
using UnityEngine;
using GooglePlayGames;

public class SocialSignIn : MonoBehaviour
{
    public delegate void DelLoginCallback(bool bSuccess);

    /// <summary>
    /// Set in Awake, so Instance() returns null before this component wakes; a later instance
    /// replaces it.
    /// </summary>
    private static SocialSignIn s_Instance = null;

    private bool m_bLogingIn = false;

    private DelLoginCallback m_DelLoginCallback = null;

    public static SocialSignIn Instance()
    {
        return s_Instance;
    }

    void Awake()
    {
        s_Instance = this;
    }

    private void Start()
    {
        if (App.Singleton.Data.bShouldSignInSocial)
        {
            StartLogin(null);
        }
    }

    public void StartLogin(DelLoginCallback callback)
    {
        if (IsLogingIn())
        {
            return;
        }
        if (Social.localUser.authenticated)
        {
            return;
        }
        // Later calls return early until this attempt finishes, so this callback cannot be
        // replaced mid-attempt.
        m_DelLoginCallback = callback;

        OnStartLogingIn();
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();

		Debug.Log("[Social] user authenticating");

        Social.localUser.Authenticate((bool bSuccess) =>
            {
                if (bSuccess)
                {
                    App.Singleton.Data.bShouldSignInSocial = true;

					Debug.Log("[Social] user authenticated");

                    ScoreManager.Singleton.ReportScore(null);

                    if (GameAchievementManager.Instance() != null)
                    {
                        GameAchievementManager.Instance().UpdateOnline();
                    }
                }
                else
                {
					Debug.Log("[Social] user authentication failed");
                }
                // The busy flag clears only after this returns, so calling StartLogin from the
                // callback does nothing.
                if (m_DelLoginCallback != null)
                {
                    m_DelLoginCallback(bSuccess);
                }

                OnStopLogingIn();
            });
    }

    private void OnStartLogingIn()
    {
        m_bLogingIn = true;
    }

    private void OnStopLogingIn()
    {
        m_bLogingIn = false;
    }

    public bool IsLogingIn()
    {
        return m_bLogingIn;
    }
}
