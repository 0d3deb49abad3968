/*
 * Opens a prefilled tweet for the last score and sends an analytics event when its Button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Twitter : MonoBehaviour
{
    const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";

    void OnEnable()
    {
        // Adding the listener in OnEnable and removing it in OnDisable means toggling the object
        // does not stack listeners.
        GetComponent<Button>().onClick.AddListener(OnPress);
    }

    void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(OnPress);
    }

    public void OnPress()
    {
        int nbLevels = ShuttlePlayerController.Instance().Pawn.NbLevels;
        int score = ScoreManager.Singleton.LastScore();
        string message = "I reached territory " + nbLevels + " with " + score + " points. #elvato";

        string hashLevel = "Level_" + nbLevels;

        string hashButton = "Btn_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_Twitter";

        Dictionary<string, object> options = new Dictionary<string, object>();
        options.Add("Level", hashLevel);
        options.Add("Score", score);
        // The event carries the level as Level_N and the raw score.
        UnityEngine.Analytics.Analytics.CustomEvent(hashButton, options);

        // Both query values are URL-escaped so spaces and '#' survive; "#elvato" becomes
        // "%23elvato".
        Application.OpenURL(TWITTER_ADDRESS +
                            "?text=" + WWW.EscapeURL(message) +
                    "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
    }
}
