/*
 * Shows rewarded-video ads through Unity Ads, gating normal requests behind Zen mode, a real-time
 * cooldown and a games-played gap, and passes the ad result on to the caller's delegate.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AdManager : MonoBehaviour
{
	public delegate void DelOnAdDone(ShowResult res);

	const float kDelayBetweenAd = 300.0f;

	static private AdManager s_Instance;
	private float m_TimeMinNextInterstitialAd;
	private DelOnAdDone m_DelOnAdDone;
    /// <summary>
    /// Games-played count at the last shown ad; starting at -1 lets the first normal ad appear once
    /// NbGamePlayed reaches 2, since 2 - (-1) = 3 is above the gap of 2.
    /// </summary>
    private int m_LastGameOverAdPlayed = -1;

	static public AdManager Singleton
	{
		get
		{
			return s_Instance;
		}
	}

	void Awake()
	{
		s_Instance = this;
	}

	void Start()
	{
		m_TimeMinNextInterstitialAd = 0;

		if (Advertisement.isSupported && !Advertisement.isInitialized)
			Advertisement.Initialize ("YOUR_ADS_GAME_ID", false);
	}

	/// <summary>
	/// Forced requests skip the three gates but still update the cooldown and game counter, so they
	/// delay the next normal ad too. Example: after an ad at game 5, games 6 and 7 are refused and
	/// game 8 may show one.
	/// </summary>
	public bool TryShowInterstitialAd(DelOnAdDone delOnAdDone, bool bForcePlay)
	{
        if (!Advertisement.IsReady("rewardedVideo"))
			return false;

        if (!bForcePlay)
        {
            if (App.Singleton.Data.bZenModeUnlocked)
            {
                return false;
            }

            if (m_TimeMinNextInterstitialAd > Time.realtimeSinceStartup)
            {
                return false;
            }

		    int numPlayBetweenAds = 3;
		    if (App.Singleton.NbGamePlayed - m_LastGameOverAdPlayed <= numPlayBetweenAds - 1)
		    {
			    return false;
		    }
        }

		m_LastGameOverAdPlayed = App.Singleton.NbGamePlayed;
        // Only one callback is kept, so a newer request replaces the delegate of an earlier one.
        m_DelOnAdDone = delOnAdDone;
		m_TimeMinNextInterstitialAd = Time.realtimeSinceStartup + kDelayBetweenAd;

        var options = new ShowOptions() { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);

		return true;
	}

	void HandleShowResult(ShowResult result) 
	{
		switch(result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}

		if (m_DelOnAdDone != null)
			m_DelOnAdDone(result);
	}
}
