/*
 * Each test seeds PlayerPrefs with WritePrefs, starts the game with Commands.Start and waits for a
 * game mode to reach a state. It then reads the stored AppData back through SavedData. The first
 * two tests cover how version-1 keys land in AppData, the goals and the prefs file, and the third
 * covers the play-time counter across an explicit save and a quit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Loading the save, and the migration of version-1 PlayerPrefs keys (App.Awake).
public class SaveTests : GameFixture
{
    [Fact]
    public void Version1KeysAreMigratedOnce()
    {
        // AchievementVersion here matches the current one, so the three stored goals and their
        // unlocked flags are expected back in order, at goals level 2.
        WritePrefs(new Dictionary<string, int>
        {
            { "GameVersion", 1 }, { "TutoDone", 1 }, { "NoHelpBtn", 1 }, { "InfiniteRun", 1 }, { "RateUs", 1 },
            { "Music", 0 }, { "Ambient", 1 }, { "AudioEffect", 0 }, { "Score1", 777 },
            { "AchievementVersion", GameAchievementManager.Version },
            { "ActiveAchievement1", 3 }, { "ActiveAchievement1Unlocked", 1 },
            { "ActiveAchievement2", 4 }, { "ActiveAchievement2Unlocked", 0 },
            { "ActiveAchievement3", 5 }, { "ActiveAchievement3Unlocked", 0 },
        }, new Dictionary<string, string>());
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Running);

        AppData data = SavedData();
        Assert.Equal(2, data.Version);
        Assert.False(data.Tuto.bNeedTuto);
        Assert.False(data.Tuto.bShowHelpButton);
        Assert.True(data.bZenModeUnlocked);
        Assert.False(data.bShouldAskRateUs);
        Assert.False(data.Audio.bMusicOn);
        Assert.True(data.Audio.bAmbientOn);
        Assert.False(data.Audio.bEffectOn);
        Assert.Equal(777, data.Score.BestScore);
        Assert.Equal(new[] { EGameAchievement.ReachT3, EGameAchievement.TouchTheClouds, EGameAchievement.Fever5s }, data.Achievement.ActiveAchievements.Select(a => a.Achievement));
        Assert.Equal(new[] { true, false, false }, data.Achievement.ActiveAchievements.Select(a => a.bUnlocked));
        Assert.Equal(2, GameAchievementManager.Instance().GetLevel());
        // The old keys are gone from the prefs file after migration, which keeps a later start
        // from migrating them again.
        Assert.DoesNotContain("GameVersion", File.ReadAllText(PrefsFile));
        WaitUntil(() => Shown("ZenToggle"), 2f, "the Zen choice");

        // Turned back on, the music stays on: the old keys are not read again.
        ClickWhenShown("SettingsBtn");
        // The old keys set music to 0; this click turns it on, so if the old keys were read again
        // on the next start, bMusicOn would be false.
        ClickWhenShown("MusicBtn");
        Commands.Quit();
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Waiting);
        Assert.True(App.Singleton.Data.Audio.bMusicOn);
        Assert.Equal(777, App.Singleton.Data.Score.BestScore);
    }

    [Fact]
    public void Version1WithGoalsOfAnotherVersionStartsTheGoalsAgain()
    {
        // AchievementVersion is one behind, so the stored goals are dropped and the level-1 goals
        // return with nothing unlocked; keys left out fall back to audio on, a locked Zen mode and
        // the tutorial.
        WritePrefs(new Dictionary<string, int>
        {
            { "GameVersion", 1 }, { "Score1", 50 }, { "AchievementVersion", GameAchievementManager.Version - 1 },
            { "ActiveAchievement1", 3 }, { "ActiveAchievement1Unlocked", 1 },
            { "ActiveAchievement2", 4 }, { "ActiveAchievement2Unlocked", 0 },
            { "ActiveAchievement3", 5 }, { "ActiveAchievement3Unlocked", 0 },
        }, new Dictionary<string, string>());
        Commands.Start();
        WaitForMode<GMTuto>(EGameModeState.Waiting);

        AppData data = SavedData();
        Assert.Equal(50, data.Score.BestScore);
        Assert.True(data.Audio.bMusicOn && data.Audio.bAmbientOn && data.Audio.bEffectOn);
        Assert.False(data.bZenModeUnlocked);
        Assert.Equal(new[] { EGameAchievement.ReachT2, EGameAchievement.Sweep7, EGameAchievement.Collect20Stars }, data.Achievement.ActiveAchievements.Select(a => a.Achievement));
        Assert.DoesNotContain(data.Achievement.ActiveAchievements, a => a.bUnlocked);
    }

    [Fact]
    public void TimePlayedCountsEachSecondOnceAcrossSaves()
    {
        StartInMenu();
        Commands.Wait(2f);
        App.Singleton.Save();
        Commands.Wait(2f);
        Commands.Quit();
        // Two seconds pass before the save and two after; if the first two were added again on
        // quit, the total would exceed realtimeSinceStartup by about two seconds, outside this
        // range.
        Assert.InRange(SavedData().Game.TimePlayed, Time.realtimeSinceStartup - 1f, Time.realtimeSinceStartup);
    }
}
