/*
 * Owns the runtime table of every GameAchievement and drives level progression from the three
 * entries in ActiveAchievements, which live in App.Singleton.Data so they persist with the save.
 * Awake registers the instance and calls LoadLevel, which rebuilds the table, restores or reseeds
 * the active trio, then tries LevelUp. Progress moves in groups of three consecutive enum values,
 * one group per level, and LevelUp swaps in the next group once all three are unlocked. Gameplay
 * reports events through Unlock and Reveal, and UI reads the text builders for objectives, stars,
 * level and multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using EasyMobile;
using UnityEngine.SocialPlatforms;
using I2.Loc;

public class GameAchievementManager : MonoBehaviour
{
	private static GameAchievementManager m_Instance;
	/// <summary>
	/// Keyed by enum value and filled only by SetAchievements; a lookup for a value it does not add
	/// throws KeyNotFoundException.
	/// </summary>
	private Dictionary<EGameAchievement, GameAchievement> m_AchievementList = new Dictionary<EGameAchievement, GameAchievement>();
    /// <summary>
    /// One slot per enum value below COUNT.
    /// </summary>
    public Sprite[] m_AchievementSprites = new Sprite[(int)EGameAchievement.COUNT];

    /// <summary>
    /// Compared with the saved AchievementData.Version in LoadLevel; changing it makes every save
    /// holding another number lose its achievement progress on the next load.
    /// </summary>
    private static int s_Version = 26;

    public static int Version { get { return s_Version; } }

    public static GameAchievementManager Instance()
    {
        return m_Instance;
    }

    // Public API:
    public List<ActiveAchievementData> ActiveAchievements { get { return App.Singleton.Data.Achievement.ActiveAchievements; } }

    /// <summary>
    /// Same saved object whose list ActiveAchievements returns; LoadLevel checks and rewrites its
    /// Version.
    /// </summary>
    public AchievementData AchievementData { get { return App.Singleton.Data.Achievement; } }

    /// <summary>
    /// Maps an active slot to its live GameAchievement; index must be below
    /// ActiveAchievements.Count.
    /// </summary>
    public GameAchievement GetActiveGameAchievement(int index)
    {
        return m_AchievementList[ActiveAchievements[index].Achievement]; 
    }

    /// <summary>
    /// Inverts LevelUp's group start of (level - 1) * 3 using the first active entry: value 6 gives
    /// RoundToInt(9 / 3.0) = 3. Throws if ActiveAchievements is empty.
    /// </summary>
    public int GetLevel()
    {
        return Mathf.RoundToInt(((int)ActiveAchievements[0].Achievement + 3) / 3.0f);
    }

    /// <summary>
    /// Same group value doubled on a base of eight: first entry value 0 gives 8 + 2 = 10, and value
    /// 6 gives 8 + 6 = 14.
    /// </summary>
    public int GetScoreMultiplier()
    {
        return 8 + Mathf.RoundToInt(((int)ActiveAchievements[0].Achievement + 3) / 3.0f * 2);
    }

    /// <summary>
    /// Without an argument, advances only when every active entry is UNLOCKED, starting the new
    /// group at the enum value after the last active one; an empty list starts at ReachT2. With
    /// ForcedLevel, the start is (ForcedLevel - 1) * 3, so 3 gives 6. Returns false and changes
    /// nothing while a trio is still open or once the level is 10 or more.
    /// </summary>
    public bool LevelUp(int ForcedLevel = -1)
    {
        EGameAchievement newObjective = EGameAchievement.ReachT2;

        if (ForcedLevel < 0)
        {
            foreach (ActiveAchievementData achievement in ActiveAchievements)
            {
                if (m_AchievementList[achievement.Achievement].State != EGameAchievementState.UNLOCKED)
                {
                    return false;
                }
            }

            if (ActiveAchievements.Count != 0)
                newObjective = ActiveAchievements.Last().Achievement + 1;
        }
        else
        {
            ForcedLevel = ForcedLevel - 1;
            newObjective = (EGameAchievement)(ForcedLevel * 3);
        }

        // Uses the level of the trio being replaced, read before the list is cleared, so the cap
        // applies to forced jumps as well.
        if (ActiveAchievements.Count > 0 && GetLevel() >= 10)
        {
            return false;
        }

        ActiveAchievements.Clear();

        // Adds up to three consecutive values and stops before LevelUp, so a group near the end of
        // the enum can hold fewer than three entries.
        for (int i = (int)newObjective; i < (int)newObjective + 3 && i < (int)EGameAchievement.LevelUp; i++)
        {
            EGameAchievement enumAchievement = (EGameAchievement)i;
            ActiveAchievements.Add(new ActiveAchievementData(enumAchievement, false));

            // Revealing also reports the new objective online when the user is signed in.
            m_AchievementList[enumAchievement].Reveal();
        }

        return true;
    }

	/// <summary>
	/// LoadLevel reads App.Singleton.Data and the GameUtils sprites, so both singletons must exist
	/// before this component wakes.
	/// </summary>
	private void Awake()
	{
		m_Instance = this;
        LoadLevel(false);
	}

	/// <summary>
	/// Throws away any previous table and recreates every achievement as HIDDEN with full steps, so
	/// runtime state is rebuilt from scratch on each LoadLevel. The step counts of 20, 60, 2 and 20
	/// make those entries need that many Unlock calls in one run.
	/// </summary>
	void SetAchievements()
	{
		m_AchievementList.Clear();
        m_AchievementList[EGameAchievement.ReachT2] = new GameAchievement(EGameAchievement.ReachT2, "Reach territory 2", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Sweep7] = new GameAchievement(EGameAchievement.Sweep7, "Do 7 <sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Collect20Stars] = new GameAchievement(EGameAchievement.Collect20Stars, "Collect 20 stars", 20, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT3] = new GameAchievement(EGameAchievement.ReachT3, "Reach territory 3", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.TouchTheClouds] = new GameAchievement(EGameAchievement.TouchTheClouds, "Touch the clouds", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Fever5s] = new GameAchievement(EGameAchievement.Fever5s, "Stay 5s in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Score300T1] = new GameAchievement(EGameAchievement.Score300T1, "Score 1500 points", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Up5onT3] = new GameAchievement(EGameAchievement.Up5onT3, "Do 5 <sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\"> on territory 3", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Collect60Stars] = new GameAchievement(EGameAchievement.Collect60Stars, "Collect 60 stars", 60, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT4] = new GameAchievement(EGameAchievement.ReachT4, "Reach territory 4", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.FeverMode5X] = new GameAchievement(EGameAchievement.FeverMode5X, "Do 5 <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Score4000Points] = new GameAchievement(EGameAchievement.Score4000Points, "Score 4000 points", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do32Up] = new GameAchievement(EGameAchievement.Do32Up, "Do 32 <sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT3InFever] = new GameAchievement(EGameAchievement.ReachT3InFever, "Reach territory 3 in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Fever17s] = new GameAchievement(EGameAchievement.Fever17s, "Stay 17s in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT5] = new GameAchievement(EGameAchievement.ReachT5, "Reach territory 5", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT2NoFever] = new GameAchievement(EGameAchievement.ReachT2NoFever, "Reach territory 2 without any <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Score6000Points] = new GameAchievement(EGameAchievement.Score6000Points, "Score 6000 points", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do10CloudTouches] = new GameAchievement(EGameAchievement.Do10CloudTouches, "Do 10 <sprite name=\"" + GameUtils.Singleton.SpriteCloud.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do5CloudTouchesInFever] = new GameAchievement(EGameAchievement.Do5CloudTouchesInFever, "Do 5 <sprite name=\"" + GameUtils.Singleton.SpriteCloud.name + "\"> while in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do2CloudTouchT5] = new GameAchievement(EGameAchievement.Do2CloudTouchT5, "Do 2 <sprite name=\"" + GameUtils.Singleton.SpriteCloud.name + "\"> in Territory 5", 2, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT7] = new GameAchievement(EGameAchievement.ReachT7, "Reach territory 7", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT2NoUp] = new GameAchievement(EGameAchievement.ReachT2NoUp, "Reach Territory 2 without any <sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\">", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Fever34s] = new GameAchievement(EGameAchievement.Fever34s, "Stay 34s in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT8] = new GameAchievement(EGameAchievement.ReachT8, "Reach territory 8", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Score17500Points] = new GameAchievement(EGameAchievement.Score17500Points, "Score 17500 points", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do10UpT1] = new GameAchievement(EGameAchievement.Do10UpT1, "Do 10 <sprite name=\"" + GameUtils.Singleton.SpriteUp.name + "\"> on territory 1", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.ReachT10] = new GameAchievement(EGameAchievement.ReachT10, "Reach territory 10", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.FlyThroughT4InFever] = new GameAchievement(EGameAchievement.FlyThroughT4InFever, "Complete territory 4 in <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\"> mode", 1, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.Do20CloudTouchesNotInFever] = new GameAchievement(EGameAchievement.Do20CloudTouchesNotInFever, "Do 20 <sprite name=\"" + GameUtils.Singleton.SpriteCloud.name + "\"> without <sprite name=\"" + GameUtils.Singleton.SpriteFever.name + "\">", 20, EGameAchievementState.HIDDEN);
        m_AchievementList[EGameAchievement.LevelUp] = new GameAchievement(EGameAchievement.LevelUp, "Level up!", 1, EGameAchievementState.HIDDEN);

        // LevelUp is revealed up front, while the rest stay HIDDEN until they join the active
        // trio; it never joins the trio because LevelUp's loop stops before its value.
        m_AchievementList[EGameAchievement.LevelUp].Reveal();
    }

	/// <summary>
	/// Rebuilds the table, restores the saved trio into it or falls back to the first group, and
	/// finally calls LevelUp so that a restored trio that was fully unlocked advances at once.
	/// Passing true ignores the saved data and reseeds from the start.
	/// </summary>
	public void LoadLevel(bool bReset)
	{
		SetAchievements();

        bool Reset = bReset;

        if (!Reset)
        {
            // The new version is stamped into the save before resetting, so the next load with the
            // same version takes the restore path.
            if (AchievementData.Version != Version)
            {
                // Don't forget to reset all the achievements in the editor or games ever sent
                App.Singleton.Data.Achievement.Version = Version;
                Debug.Log("[Achievement] Wrong data version");
                Reset = true;
            }
            else if (ActiveAchievements.Count != 3)
            {
                Debug.Log("[Achievement] Can't find saved achievements");
                Reset = true;
            }
            else
            {
                foreach (ActiveAchievementData achievement in ActiveAchievements)
                {
                    // Reveal must come before Unlock because GameAchievement.Unlock acts only on
                    // REVEALED entries; true skips the step count and false keeps the prompt from
                    // showing during load.
                    GameAchievement gameAchievement = m_AchievementList[achievement.Achievement];
                    gameAchievement.Reveal();

                    if (achievement.bUnlocked)
                        gameAchievement.Unlock(true, false);
                }
            }
        }

        // Seeds the first group and reveals it; none are unlocked, so the LevelUp call that
        // follows returns false.
        if (Reset)
        {
            Debug.Log("[Achievement] Reset achievements");
            ActiveAchievements.Clear();
            ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.ReachT2, false));
            ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.Sweep7, false));
            ActiveAchievements.Add(new ActiveAchievementData(EGameAchievement.Collect20Stars, false));

            foreach (ActiveAchievementData achievement in ActiveAchievements)
            {
                m_AchievementList[achievement.Achievement].Reveal();
            }
        }

        LevelUp(-1);
	}

	/// <summary>
	/// Refills every step counter, so multi-step achievements such as Collect20Stars must be
	/// finished within one run; UNLOCKED states are not touched.
	/// </summary>
	public void StartNewGameplay()
	{
		foreach (KeyValuePair<EGameAchievement, GameAchievement> pair in m_AchievementList)
			pair.Value.ResetNbStepsLeft();
	}

	/// <summary>
	/// Re-sends each achievement's current state; each one sends nothing when the user is not
	/// signed in or when it has no online ID.
	/// </summary>
	public void UpdateOnline()
	{
        foreach (KeyValuePair<EGameAchievement, GameAchievement> pair in m_AchievementList)
            pair.Value.UpdateOnline();
    }

	/// <summary>
	/// Ignored outside GMTimeRun. Each call consumes one step and counts only while the achievement
	/// is REVEALED, so a 20-step entry unlocks on the 20th call in a run.
	/// </summary>
	public void Unlock(EGameAchievement eAchievement)
	{
		if (!(GameModeManager.Singleton.CurrentGameMode is GMTimeRun))
			return;

		m_AchievementList[eAchievement].Unlock (false, true);
	}

	/// <summary>
	/// Also ignored outside GMTimeRun; a hidden achievement becomes REVEALED and can then be
	/// unlocked even if it is not in the active trio.
	/// </summary>
	public void Reveal(EGameAchievement eAchievement)
    {
		if (!(GameModeManager.Singleton.CurrentGameMode is GMTimeRun))
			return;

		m_AchievementList [eAchievement].Reveal ();
	}

    /// <summary>
    /// Needs at least three active entries. Each line is a localized description; unlocked lines
    /// are wrapped in strikethrough tags and other lines get a single leading space instead.
    /// </summary>
    public string GetCurrentAchievementsStr()
    {
        GameAchievement achievement0 = m_AchievementList[ActiveAchievements[0].Achievement];
        GameAchievement achievement1 = m_AchievementList[ActiveAchievements[1].Achievement];
        GameAchievement achievement2 = m_AchievementList[ActiveAchievements[2].Achievement];

        string achievement0Description = achievement0.Description;
        string achievement1Description = achievement1.Description;
        string achievement2Description = achievement2.Description;

        string achievementTitleBegin = "<s> ";
        string achievementTitleEnd = " </s>";
        string result = (achievement0.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : " ") + achievement0Description + (achievement0.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty) + '\n' +
                        (achievement1.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : " ") + achievement1Description + (achievement1.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty) + '\n' +
                        (achievement2.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : " ") + achievement2Description + (achievement2.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty);
        return result;
    }

    /// <summary>
    /// Builds the larger panel: the three descriptions, a star row, then the localized level and
    /// score multiplier lines. Unlocked lines get the strikethrough tags, but unlike
    /// GetCurrentAchievementsStr the others get no leading space.
    /// </summary>
    public string GetCurrentAchievementsStrFull()
    {
        GameAchievement achievement0 = m_AchievementList[ActiveAchievements[0].Achievement];
        GameAchievement achievement1 = m_AchievementList[ActiveAchievements[1].Achievement];
        GameAchievement achievement2 = m_AchievementList[ActiveAchievements[2].Achievement];

        int level = GetLevel();
        string achievement0Description = achievement0.Description;
        string achievement1Description = achievement1.Description;
        string achievement2Description = achievement2.Description;

        string achievementTitleBegin = "<s> ";
        string achievementTitleEnd = " </s>";

        // Stars
        int nbStars = 0;
        // Counts unlocked entries in the trio; the star row fills left to right, so nbStars = 2
        // shows filled, filled, empty.
        for (int i = 0; i < 3; i++)
        {
            if (m_AchievementList[ActiveAchievements[i].Achievement].State == EGameAchievementState.UNLOCKED)
                nbStars++;
        }

        string starString = "<sprite name=\"UI_Star\">";
        string starNotString = "<sprite name=\"UI_StarEmpty\">";

        // The three stars are drawn at growing sizes of 50%, 75% and 100%, and the level and
        // multiplier come from GetLevel and GetScoreMultiplier.
        string result = "" +
            "<size=66%>" +
            "<line-height=125%>" + (achievement0.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : string.Empty) + achievement0Description + (achievement0.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty) + '\n' + "<line-height=125%>" +
            (achievement1.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : string.Empty) + achievement1Description + (achievement1.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty) + '\n' + "<line-height=125%>" +
            (achievement2.State == EGameAchievementState.UNLOCKED ? achievementTitleBegin : string.Empty) + achievement2Description + (achievement2.State == EGameAchievementState.UNLOCKED ? achievementTitleEnd : string.Empty) + '\n' +
            "<line-height=100%>" +
            "\n" +
            "<size=50%>" +
            (nbStars > 0 ? starString : starNotString) + " <size=75%>" + (nbStars > 1 ? starString : starNotString) + "<size=50%> <size=100%>" + (nbStars > 2 ? starString : starNotString) +
            "\n\n" +
            "<size=100%>" + LocalizationManager.GetTermTranslation("Misc/Level") + " " + level + '\n' + "<size=60%>" + LocalizationManager.GetTermTranslation("Misc/ScoreMultiplier") + " x" + GetScoreMultiplier();

        return result;
    }
}
