/*
 * Keeps the current round's running score and multiplier, a history of finished round scores and
 * the saved best score, and reports the latest recorded score to the platform leaderboard. The
 * running score is a float raised by AddScoreAndMultiply, rounded when read or recorded, and
 * cleared by NewScore. ReportScore reads the last history entry, so RecordScore must run first for
 * the round's score to be sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour 
{	
	private List<int> m_Scores = new List<int>();
	private float m_ScoreMultiplier = 1;
	private float m_Score;
	/// <summary>
	/// Set in Awake, so it is null until an instance wakes, and the most recent Awake wins.
	/// </summary>
	private static ScoreManager s_Instance;

	private const string LeaderboardId = "YOUR_LEADERBOARD_ID";

	public delegate void DelOnScoreReported( bool bSuccess );
	
	public static ScoreManager Singleton
	{
		get { return s_Instance; }
	}
	
	public int LastScore()
	{
		// An empty history yields -1, which ReportScore would then send.
		if(m_Scores.Count > 0)
		{
			return m_Scores[m_Scores.Count-1];
		}
		return -1;
	}
	
	/// <summary>
	/// Gets the current score.
	/// </summary>
	/// <returns>The score.</returns>
	public int Score()
	{
		return Mathf.RoundToInt(m_Score);
	}
	
	/// <summary>
	/// This is the stored base plus the achievement bonus, read fresh on each access; a base of 1
	/// and a bonus of 0.5 give 1.5.
	/// </summary>
	public float ScoreMultiplier
	{
		get { return m_ScoreMultiplier + GameAchievementManager.Instance().GetScoreMultiplier(); }
	}
	
	public void AddToScoreMultiplier(float deltaScoreMultiplier)
	{
		m_ScoreMultiplier += deltaScoreMultiplier;
	}
	
	/// <summary>
	/// Applies a score modifier to the score and returns the increase in score.
	/// </summary>
	/// <returns>The change in the current score.</returns>
	public float AddScoreAndMultiply(float points)
	{
		// For example, 10 points at a multiplier of 1.5 add 15.
		var deltaScore = points * ScoreMultiplier;
		m_Score += deltaScore;
		
		// Each threshold tests the running total, so once it is reached, every later call unlocks
		// the same achievement again.
		if (m_Score >= 1500) // 300t
			GameAchievementManager.Instance().Unlock(EGameAchievement.Score300T1);

		//Score Achievements:
		if (m_Score >= 4000)
			GameAchievementManager.Instance().Unlock(EGameAchievement.Score4000Points);
		
		if (m_Score >= 6000)
			GameAchievementManager.Instance().Unlock(EGameAchievement.Score6000Points);
		
		if (m_Score >= 17500)
			GameAchievementManager.Instance().Unlock(EGameAchievement.Score17500Points);
		
		return deltaScore;
	}
	
	void Awake()
	{
		s_Instance = this;
	}
	
	/// <summary>
	/// Stores the current score in the players score history.
	/// </summary>
	public void RecordScore()
	{
		m_Scores.Add(Mathf.RoundToInt(m_Score));
	}
	
	public void NewScore()
	{
		m_ScoreMultiplier= 0;
		m_Score=0;
	}
	
	public int GetPlayerBestScore()
	{
		return App.Singleton.Data.Score.BestScore;
	}
	
	public void AddScoreToPlayerBestScore( int newScore )
	{
		// Only a strictly greater score is written and saved.
		if( App.Singleton.Data.Score.BestScore < newScore )
		{
			App.Singleton.Data.Score.BestScore = newScore;
			App.Singleton.Save();
		}
	}
	
	public void ReportScore( DelOnScoreReported delOnScoreReported )
	{
		// When the user is not signed in, nothing is sent and the callback is never called.
		if( Social.localUser.authenticated )
		{
			ReportScoreInternal( delOnScoreReported );
		}
	}
	
	private void ReportScoreInternal( DelOnScoreReported delOnScoreReported )
	{
		Social.ReportScore (LastScore(), LeaderboardId, (bSuccess)=>
		{
			if( delOnScoreReported != null )
			{
				delOnScoreReported(bSuccess);
			}
		});
	}
}
