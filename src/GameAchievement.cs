/*
 * Holds one achievement's definition and progress and moves it from HIDDEN to REVEALED to
 * UNLOCKED, reporting each change to the platform social API when the local user is signed in.
 * Unlock counts down m_NbStepsLeft and completes only when it reaches zero, then marks the
 * matching entry in GameAchievementManager's active list and can show an on-screen prompt.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using I2.Loc;

public class GameAchievement
{
	[XmlElement("Name")]
	public EGameAchievement m_Name = EGameAchievement.Invalid;
    [XmlElement("Description")]
	public string m_Description = string.Empty;
	[XmlElement("NbSteps")]
	public int m_NbSteps = 1;

	[XmlElement("State")]
	public EGameAchievementState m_State = EGameAchievementState.HIDDEN;

	/// <summary>
	/// Steps still needed in the current run; refilled to m_NbSteps by ResetNbStepsLeft and counted
	/// down by Unlock.
	/// </summary>
	private int m_NbStepsLeft;

	public GameAchievement()
	{
		m_NbStepsLeft = m_NbSteps;
	}

    public GameAchievement(EGameAchievement name, string description, int nbSteps, EGameAchievementState state = EGameAchievementState.HIDDEN)
	{
		m_Name = name;
        m_Description = description;
		m_NbSteps = nbSteps;
		m_NbStepsLeft = m_NbSteps;
        m_State = state;
	}

    public EGameAchievement Name { get { return m_Name; } }
    public string Description { get {
            // Looks up the term "Achievement/" plus the enum name, then swaps the {[SpriteUp]},
            // {[SpriteCloud]} and {[SpriteFever]} tokens for sprite tags named after the GameUtils
            // sprites.
            var desc = LocalizationManager.GetTermTranslation("Achievement/" + Name.ToString());
            desc = desc.Replace("{[SpriteUp]}", "<sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\">");
            desc = desc.Replace("{[SpriteCloud]}", "<sprite name=\"" + GameUtils.Singleton.SpriteCloud.name + "\">");
            desc = desc.Replace("{[SpriteFever]}", "<sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\">");
            return desc;
        }
    }

	public void ResetNbStepsLeft()
	{
		m_NbStepsLeft = m_NbSteps;
	}

	public int NbStepsLeft { get { return m_NbStepsLeft; } }

	/// <summary>
	/// True while steps remain, so a false result is the completion test that Unlock and
	/// UpdateOnline rely on.
	/// </summary>
	public bool IsIncremental()
	{
		return m_NbStepsLeft > 0;
	}

	public EGameAchievementState State { get { return m_State; } }

	/// <summary>
	/// Only five values map to an online ID; every other value returns an empty string, which
	/// UpdateOnline treats as nothing to report.
	/// </summary>
	private string GetAchievementId(EGameAchievement eAchievement)
	{
		switch (eAchievement)
		{
			case EGameAchievement.ReachT2: return "ACHIEVEMENT_ID_REACH_T2";
                case EGameAchievement.TouchTheClouds: return "ACHIEVEMENT_ID_TOUCH_THE_CLOUDS";
                case EGameAchievement.Fever5s: return "ACHIEVEMENT_ID_FEVER_5S";
                case EGameAchievement.LevelUp: return "ACHIEVEMENT_ID_LEVEL_UP";
                case EGameAchievement.ReachT10: return "ACHIEVEMENT_ID_REACH_T10";
            default: return string.Empty;
		}
	}

	/// <summary>
	/// Only HIDDEN moves forward, so repeat calls and already unlocked achievements stay unchanged
	/// and send nothing online.
	/// </summary>
	public void Reveal()
	{
		if (State == EGameAchievementState.HIDDEN)
        {
            m_State = EGameAchievementState.REVEALED;
			UpdateOnline();
		}
	}

	/// <summary>
	/// Acts only on REVEALED achievements. bIgnoreSteps completes at once; otherwise one step is
	/// consumed per call, so with m_NbSteps = 2 the second call in a run unlocks.
	/// </summary>
	public void Unlock(bool bIgnoreSteps, bool bShow)
	{
		if (State == EGameAchievementState.REVEALED)
		{
			if (bIgnoreSteps)
				m_NbStepsLeft = 0;
			else if (m_NbStepsLeft > 0)
				m_NbStepsLeft--;
	   	 	
			if (!IsIncremental())
			{
				m_State = EGameAchievementState.UNLOCKED;

                // Keeps the saved bUnlocked flag in step so that LoadLevel can restore the unlock
                // after a restart.
                int index = GameAchievementManager.Instance().ActiveAchievements.FindIndex(x => x.Achievement == m_Name);
                if (index >= 0)
                    GameAchievementManager.Instance().ActiveAchievements[index].bUnlocked = true;
                
                if (bShow)
                    GUIPrompt.Instance().PrintMessage("<s> " + Description + " </s>", EGUIPromptPriotity.High, Color.white, EGUIPromptType.TopRight);
                
                UpdateOnline();
			}
		}
	}

	/// <summary>
	/// Revealed achievements report 0 percent and unlocked ones 100 percent; the success flag in
	/// the result callback is ignored.
	/// </summary>
	public void UpdateOnline()
	{
        if (!Social.localUser.authenticated)
            return;
        
		string achievementId = GetAchievementId(m_Name);

		switch (State)
		{
            case EGameAchievementState.HIDDEN:
                break;
		    case EGameAchievementState.REVEALED:
			{
				Debug.Log("[Achievement] Reveal " + m_Name.ToString());

				if (achievementId != string.Empty)
					Social.ReportProgress(achievementId, 0.0, (bool success) => 
					{
					});
			}
			break;

		    case EGameAchievementState.UNLOCKED:
			{
				if (!IsIncremental())
				{
					Debug.Log("[Achievement] Unlock " + m_Name.ToString());
		
					if (achievementId != string.Empty)
						Social.ReportProgress(achievementId, 100.0, (bool success) => 
					    {
						});
				}
			}
			break;
		}
	}
}
