/*
 * Offers a continue after game over by forcing a rewarded ad: a finished ad grants 60 more seconds
 * and resumes play, while a skip, failure or unavailable ad ends the pause through GameOver. Child
 * 0 is the prompt object hidden here.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


// Used to watch ad and come back if not able to see the full video

public class WatchAd : MonoBehaviour
{
	static private WatchAd s_Instance;

	public bool bBusy
	{
		get
		{
			return m_bBusy;
		}
	}
	private bool m_bBusy;

	static public WatchAd Singleton
	{
		get
		{
			return s_Instance;
		}
	}

	void Awake()
	{
		s_Instance = this;
		transform.GetChild(0).gameObject.SetActive(false);
	}

	public bool AskWatchAd()
	{
		return false;
	}

	public void RequestWatchAd()
	{
		transform.GetChild(0).gameObject.SetActive(false);

		// TryShowInterstitialAd returns false when no ad is ready, and the game is then unpaused
		// with no extra time.
		if (!ShowRewardedAd())
			GameOver();
	}

	public void GameOver()
	{
		m_bBusy = false;
		transform.GetChild(0).gameObject.SetActive(false);
		Game.Instance().bGamePaused = false;
	}

	public bool ShowRewardedAd()
	{
        return AdManager.Singleton.TryShowInterstitialAd(HandleShowResult, true);
    }

	void HandleShowResult(ShowResult result) 
	{
		switch(result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");

			GMTimeRun gm = GameModeManager.Singleton.CurrentGameMode as GMTimeRun;
			// Expects the current mode to be GMTimeRun, since the cast result is used without a
			// check.
			gm.GameTimeLeft = 60.0f;
			Game.Instance ().bGamePaused = false;
			m_bBusy = false;
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			GameOver();
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			GameOver();
			break;
		}
	}
}
