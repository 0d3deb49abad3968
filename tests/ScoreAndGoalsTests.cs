/*
 * The tests drive ScoreManager and GameAchievementManager directly. Points go through
 * AddScoreAndMultiply, whose multiplier is the run's own part plus a bonus from the goals level,
 * and the best score is saved only when beaten. The goal tests unlock achievements by hand, call
 * LevelUp and inspect ActiveAchievements, the list the manager swaps at each level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Points and their multiplier, the best score, the goals and levelling up.
public class ScoreAndGoalsTests : GameFixture
{
    [Fact]
    public void PointsAreMultipliedByTheRunAndTheGoalsLevel()
    {
        StartTimedRun();
        ScoreManager score = ScoreManager.Singleton;
        // A run's own multiplier starts at 0; the goals of level 1 add 10.
        Assert.Equal(10f, score.ScoreMultiplier);
        int before = score.Score();
        // 20 points times 10 give 200; after 10 is added to the run's part the multiplier is 20,
        // so the next 20 points give 400, 600 in all.
        Assert.Equal(200f, score.AddScoreAndMultiply(20f));
        score.AddToScoreMultiplier(10f);
        Assert.Equal(400f, score.AddScoreAndMultiply(20f));
        Assert.Equal(before + 600, score.Score());

        // The score goals count once they are among the active ones (level 3).
        GameAchievementManager.Instance().LevelUp(3);
        // The goals bonus is 10 at level 1, 12 at level 2, 14 at level 3 and 28 at level 10, so 2
        // more per level; with the run's 10 it reads 24, and NewScore clears the run's part to
        // leave 14.
        Assert.Equal(24f, score.ScoreMultiplier);
        score.NewScore();
        Assert.Equal(0, score.Score());
        Assert.Equal(14f, score.ScoreMultiplier);
        score.AddScoreAndMultiply(100f);
        Assert.False(GameAchievementManager.Instance().ActiveAchievements[0].bUnlocked);
        // 100 points make 1400 at multiplier 14, under the 1500 goal; 10 more make 1540, which
        // unlocks it.
        score.AddScoreAndMultiply(10f);
        Assert.True(GameAchievementManager.Instance().ActiveAchievements[0].bUnlocked);
        Assert.Contains("~ Score 1500 points ~", Screen());
    }

    [Fact]
    public void BestScoreOnlyRisesAndIsSavedWhenBeaten()
    {
        StartTimedRun(500);
        EndRunToScoreScreen();
        Assert.True(ScoreManager.Singleton.LastScore() < 500);
        Assert.Contains("/ Best score: 500", Screen());
        Assert.Equal(500, SavedData().Score.BestScore);

        ScoreManager.Singleton.AddScoreToPlayerBestScore(499);
        // A lower score leaves the best score unchanged in memory; 501 replaces it and is written
        // to the save.
        Assert.Equal(500, App.Singleton.Data.Score.BestScore);
        ScoreManager.Singleton.AddScoreToPlayerBestScore(501);
        Assert.Equal(501, SavedData().Score.BestScore);
    }

    [Fact]
    public void GoalsLevelUpOnlyWhenAllThreeAreDoneUpToLevel10()
    {
        StartTimedRun();
        GameAchievementManager goals = GameAchievementManager.Instance();
        goals.Unlock(EGameAchievement.ReachT2);
        goals.Unlock(EGameAchievement.Sweep7);
        // Two goals of three are not enough to level up.
        Assert.False(goals.LevelUp());
        Assert.Equal(1, goals.GetLevel());
        for (int i = 0; i < 20; i++)
        {
            goals.Unlock(EGameAchievement.Collect20Stars);
        }
        Assert.True(goals.LevelUp());
        Assert.Equal(2, goals.GetLevel());
        Assert.Equal(12, goals.GetScoreMultiplier());
        Assert.Equal(EGameAchievement.ReachT3, goals.ActiveAchievements[0].Achievement);
        Assert.False(goals.ActiveAchievements[0].bUnlocked);

        Assert.True(goals.LevelUp(10));
        Assert.Equal(28, goals.GetScoreMultiplier());
        goals.Unlock(EGameAchievement.ReachT10);
        goals.Unlock(EGameAchievement.FlyThroughT4InFever);
        for (int i = 0; i < 20; i++)
        {
            goals.Unlock(EGameAchievement.Do20CloudTouchesNotInFever);
        }
        Assert.True(goals.ActiveAchievements.TrueForAll(a => a.bUnlocked));
        // Level 10 is the top: with all its goals done, LevelUp returns false and the level stays
        // 10.
        Assert.False(goals.LevelUp());
        Assert.Equal(10, goals.GetLevel());
    }

    [Fact]
    public void GoalProgressIsRestoredAndCountsOnlyWithinOneTimedRun()
    {
        StartInMenu(0, false, 2);
        Assert.Contains("~ Reach territory 2 ~ / ~ Do 7 [UI_Up] ~ / Collect 20 stars / [UI_Star] [UI_Star] [UI_StarEmpty] / Level 1", Screen());
        GameAchievementManager goals = GameAchievementManager.Instance();
        List<ActiveAchievementData> active = goals.ActiveAchievements;
        for (int i = 0; i < 20; i++)
        {
            goals.Unlock(EGameAchievement.Collect20Stars);
        }
        // Twenty unlocks in the menu do not count toward the star goal.
        Assert.False(active[2].bUnlocked);

        Click("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Waiting);
        // Only the unlocks below count: the wolf picks up no star of its own.
        Player.GetComponentInChildren<Collider2D>().enabled = false;
        WaitForMode<GMTimeRun>(EGameModeState.Running);
        for (int i = 0; i < 19; i++)
        {
            goals.Unlock(EGameAchievement.Collect20Stars);
        }
        Assert.False(active[2].bUnlocked);
        ClickWhenShown("PauseBtn");
        ClickWhenShown("RestartBtn");
        // The restart clears the count, so the 19 unlocks before it are lost; the unlock made
        // while waiting plus 19 more reach 20 within the new run.
        WaitForMode<GMTimeRun>(EGameModeState.Waiting);
        goals.Unlock(EGameAchievement.Collect20Stars);
        Assert.False(active[2].bUnlocked);
        for (int i = 0; i < 19; i++)
        {
            goals.Unlock(EGameAchievement.Collect20Stars);
        }
        Assert.True(active[2].bUnlocked);
    }
}
