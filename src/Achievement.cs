/*
 * Serializable save records for achievement progress: each entry pairs an achievement with its
 * unlocked flag, and AchievementData holds the active list plus a version that
 * GameAchievementManager compares to reset outdated saves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class ActiveAchievementData
{
    public ActiveAchievementData(EGameAchievement achievement, bool bUnlocked)
    {
        Achievement = achievement;
        this.bUnlocked = bUnlocked;
    }
    public bool bUnlocked;
    public EGameAchievement Achievement = EGameAchievement.Invalid;
}

[System.Serializable]
public class AchievementData
{
    public AchievementData()
    {
    }

    public void Reset()
    {
        ActiveAchievements.Clear();
    }

    public int Version;
    public List<ActiveAchievementData> ActiveAchievements = new List<ActiveAchievementData>();
}
