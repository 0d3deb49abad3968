/*
 * Declares the shared enumerations for achievement visibility, game mode and run state, the
 * ordered achievement list, background layer kinds and procedural colour schemes, plus a static
 * class of string constants for achievement and leaderboard identifiers.
 */
using UnityEngine;
using UnityEngine.Analytics;

public enum EGameAchievementState
{
	HIDDEN,
	REVEALED,
	UNLOCKED,
}

public enum EGameMode
{
    Classic,
    Infinite,
}

public enum EGameModeState
{
    /// <summary>
    /// None is zero, so a field of this type that was never assigned reads as None.
    /// </summary>
    None = 0,
    Waiting,
    Running,
    Over,
}



public enum EGameAchievement
{
    ReachT2 = 0,
    Sweep7,
    Collect20Stars,
    ReachT3,
    TouchTheClouds,
    Fever5s,
    Score300T1,
    Up5onT3,
    Collect60Stars,
    ReachT4,
    FeverMode5X,
    Score4000Points,
    ReachT3InFever,
    Do32Up,
    Fever17s,
    ReachT5,
    Score6000Points,
    ReachT2NoFever,
    Do10CloudTouches,
    Do5CloudTouchesInFever,
    Do2CloudTouchT5,
    ReachT7,
    ReachT2NoUp,
    Fever34s,
    ReachT8,
    Score17500Points,
    Do10UpT1,
    ReachT10,
    FlyThroughT4InFever,
    Do20CloudTouchesNotInFever,
    LevelUp,


    /// <summary>
    /// COUNT follows the last real achievement, so its value equals the number of achievements (31)
    /// and can size per-achievement arrays; Invalid sits past it, outside that range.
    /// </summary>
    COUNT,
    Invalid,
}

public static class Elvato
{
    public const string achievement_fever = "YOUR_ACHIEVEMENT_FEVER_ID";
    public const string achievement_level_up = "YOUR_ACHIEVEMENT_LEVEL_UP_ID";
    public const string achievement_reach_territory_2 = "YOUR_ACHIEVEMENT_REACH_TERRITORY_2_ID";
    public const string achievement_touch_the_clouds = "YOUR_ACHIEVEMENT_TOUCH_THE_CLOUDS_ID";
    public const string achievement_reach_territory_10 = "YOUR_ACHIEVEMENT_REACH_TERRITORY_10_ID";
    public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}

public enum eBackgroundType
{
    None = 0,

    LayerChunkTexture,
    Slope,
    Dust,
}

public enum EProceduralGenerationType
{
    Monochrome = 0,
    Bicolore,
    WhiteAndColor,

    /// <summary>
    /// COUNT equals the number of schemes (3); None comes after it, so a loop up to COUNT never
    /// reaches it.
    /// </summary>
    COUNT,
    None,
}
