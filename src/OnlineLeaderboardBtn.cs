using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OnlineLeaderboardBtn : MonoBehaviour
{
    public void OnPress()
    {
        // don't let the user press the button twice - the GPGS code isn't robust enough for that
        if (SocialSignIn.Instance().IsLogingIn())
        {
            return;
        }

        if (Social.localUser.authenticated)
        {
            // log in complete
            ShowLeaderboard();
        }
        else
        {
            // try again
            SocialSignIn.Instance().StartLogin(new SocialSignIn.DelLoginCallback(OnLoginCallback));
        }
    }

    void OnLoginCallback(bool bSuccess)
    {
        if (bSuccess)
        {
            // try the operation again after login succeeds
            ShowLeaderboard();
        }
    }

    void ShowLeaderboard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(
        "YOUR_LEADERBOARD_ID",
        LeaderboardTimeSpan.Daily,
        null);
    }
}
