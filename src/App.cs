/*
 * Keeps the app's persistent state in one AppData object, saved as JSON under a single PlayerPrefs
 * key and reached through a static instance set in Awake. Awake loads that JSON, then upgrades
 * older saves: a legacy key forces version 1, and any version below 2 is rebuilt from the old
 * per-setting keys before the new version is stamped and saved. Save adds the realtime elapsed
 * since m_TimeStart to the play total and restarts that mark, and pause, resume and quit drive
 * those calls.
 */
using UnityEngine;
using System;

public class App : MonoBehaviour 
{		
	/////////////////////////////// MEMBERS /////////////////////////////////
	private const string kKeyDeprecatedVersion = "GameVersion";
	private const string kKeyAppData = "AppData";
	
	private static App												s_Instance = null;

	private int														m_NbGamePlayed;
	private double													m_TimeStart;
	
	[SerializeField]//so that we can save it in prefab
	private int													m_Version = 2;
	private AppData												m_Data = new AppData();

	//////////////////////////// ACCESSORS /////////////////////////////////	
	
	public static App Singleton
	{
		get {
			return s_Instance;
		}
	}
	
	public AppData Data
	{
		get {
			return m_Data;
		}
	}
	
	public int NbGamePlayed { 
		get { 
			return m_NbGamePlayed; 
		} 
		set { 
			m_NbGamePlayed = value;
		}
	}	
	
	/////////////////////////////////////////////////////////////

	private void Load()
	{
		// With no saved key the fields keep their constructor values, and FromJsonOverwrite only
		// fills the fields found in the JSON.
		if (PlayerPrefs.HasKey(kKeyAppData))
			JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(kKeyAppData), m_Data);
	}
	
	public void Save()
	{
		// Only the time since the last mark is added: with the mark at 10 s, a Save at 70 s adds
		// 60 and a second Save at 100 s adds only 30.
		m_Data.Game.TimePlayed += Time.realtimeSinceStartup - m_TimeStart;
		m_TimeStart = Time.realtimeSinceStartup;
		PlayerPrefs.SetString(kKeyAppData, JsonUtility.ToJson(m_Data));
		PlayerPrefs.Save();
	}
	
	public void Reset()
	{
		// Wipes every key, legacy ones included, before resetting the data and writing it straight
		// back.
		PlayerPrefs.DeleteAll();
		m_Data.Reset();
		Save();
	}
		
	private void OnApplicationPause(bool bPause)
	{
		// On resume the mark restarts, so time spent paused is not counted.
		if (bPause)
			Save();
		else
			m_TimeStart = Time.realtimeSinceStartup;
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	private void Awake()
    {
		s_Instance = this;
		Load();
		
		if (PlayerPrefs.HasKey(kKeyDeprecatedVersion))
		{
			m_Data.Version = 1;
			PlayerPrefs.DeleteKey(kKeyDeprecatedVersion);
		}
		
		// A newer stored version also lands here, but old keys are imported only below 2; the
		// version is overwritten and saved either way.
		if (m_Version != m_Data.Version)
		{
			int dataVersion = m_Data.Version;
			if (dataVersion < 2)
			{
				// Old saves carried flags as the mere presence of a key, so an existing TutoDone
				// key means no tutorial is needed.
				m_Data.Tuto.bNeedTuto = !PlayerPrefs.HasKey("TutoDone");
				m_Data.Tuto.bShowHelpButton = !PlayerPrefs.HasKey("NoHelpBtn");
				m_Data.bZenModeUnlocked = PlayerPrefs.HasKey("InfiniteRun");
				m_Data.bShouldAskRateUs = !PlayerPrefs.HasKey("RateUs");
				// A missing audio key counts as on, and a present one counts as on only when it
				// holds 1.
				m_Data.Audio.bAmbientOn = !PlayerPrefs.HasKey("Ambient") || PlayerPrefs.GetInt("Ambient") == 1;
				m_Data.Audio.bMusicOn = !PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1;
				m_Data.Audio.bEffectOn = !PlayerPrefs.HasKey("AudioEffect") || PlayerPrefs.GetInt("AudioEffect") == 1;
				m_Data.Score.BestScore = PlayerPrefs.HasKey("Score1") ? PlayerPrefs.GetInt("Score1") : 0;
				
				 // Achievements have changed
				m_Data.Achievement.ActiveAchievements.Clear();
				bool bResetAchievements = false;
				// Saved achievements are kept only if their stored version matches and all six
				// keys exist.
				if (!PlayerPrefs.HasKey("AchievementVersion") || PlayerPrefs.GetInt("AchievementVersion") != GameAchievementManager.Version)
				{
					Debug.Log("[Achievement] Wrong data version");
					bResetAchievements = true;
				}
				else if (!PlayerPrefs.HasKey("ActiveAchievement1") || !PlayerPrefs.HasKey("ActiveAchievement1Unlocked") ||
						!PlayerPrefs.HasKey("ActiveAchievement2") || !PlayerPrefs.HasKey("ActiveAchievement2Unlocked") ||
						!PlayerPrefs.HasKey("ActiveAchievement3") || !PlayerPrefs.HasKey("ActiveAchievement3Unlocked"))
				{
					Debug.Log("[Achievement] Can't find saved achievements");
					bResetAchievements = true;
				}
				else
				{
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData((EGameAchievement)PlayerPrefs.GetInt("ActiveAchievement1"), PlayerPrefs.GetInt("ActiveAchievement1Unlocked") == 1));
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData((EGameAchievement)PlayerPrefs.GetInt("ActiveAchievement2"), PlayerPrefs.GetInt("ActiveAchievement2Unlocked") == 1));
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData((EGameAchievement)PlayerPrefs.GetInt("ActiveAchievement3"), PlayerPrefs.GetInt("ActiveAchievement3Unlocked") == 1));
				}
				m_Data.Achievement.Version = GameAchievementManager.Version;
				if (bResetAchievements)
				{
					Debug.Log("[Achievement] Reset achievements");
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.ReachT2, false));
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.Sweep7, false));
					m_Data.Achievement.ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.Collect20Stars, false));
				}
			}
			
			// Stamping and saving here makes the upgrade run only once.
			m_Data.Version = m_Version;
			
			//If app has been updated then
			Save();
		}
        
		m_TimeStart = Time.realtimeSinceStartup;
		// This is persisted by the next Save, not here.
		m_Data.Game.NbAppStart++;
	}
}
