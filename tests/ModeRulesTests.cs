/*
 * Tests for the game-mode rules, driven through the GameFixture helpers that start the app, run
 * frames, wait for a mode state and click on-screen buttons. Each test starts or relaunches the
 * game, pushes it into a situation, then asserts on the mode's state, timers, pause reasons or
 * which mode instance is current. They cover the Waiting to Running to Over sequence, time running
 * out in mid-air, stacked pause reasons and falling into the dead zone.
 */
using UnityEngine;
using Xunit;

// The mode state machine (Waiting, Running, Over), the pause reasons and the dead zone.
public class ModeRulesTests : GameFixture
{
    /// <summary>
    /// Keeps x, moves the player down to y -200 and sets z to 0, then leaves the following frames
    /// to react to the fall.
    /// </summary>
    static void Fall()
    {
        Vector3 position = Player.GetTransform().position;
        Player.GetTransform().position = new Vector3(position.x, -200f, 0f);
    }

    [Fact]
    public void ModesWaitForTheHowlRunAndEndOnce()
    {
        // A returning save is written before Start; the last test shows that with no prefs file
        // the game opens in the tutorial instead of the menu.
        WriteReturningSave();
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Waiting);
        Frames(5);
        // Behind the menu the wolf runs while the mode still waits.
        Assert.False(Player.Pawn.bImmobilized);
        WaitForMode<GMMenuRun>(EGameModeState.Running);
        ClickWhenShown("PlayBtn");

        WaitForMode<GMTimeRun>(EGameModeState.Waiting);
        GMTimeRun run = (GMTimeRun)Mode;
        Frames(30);
        // While the timed run waits, WaitForPlayerStart is its only pause reason, the 60 second
        // clock has not moved and player input is ignored.
        Assert.True(Player.IsPausedOnlyBecause(EControllerPauseReason.WaitForPlayerStart));
        Assert.Equal(60f, run.GameTimeLeft);
        Assert.False(Game.Instance().bListenToPlayerInput);
        // Nothing is clicked here: the mode must switch to Running on its own within the 3
        // allowed.
        WaitForMode<GMTimeRun>(EGameModeState.Running, 3f);
        Assert.False(Player.Pawn.bImmobilized);
        Assert.True(Game.Instance().bListenToPlayerInput);

        Frames(60);
        float totalTime = run.TotalGameTime;
        // The total is compared to one decimal place, so 60 frames of Commands.FrameTime are
        // expected to add up to about one second.
        Assert.Equal(1f, totalTime, 1);
        // Calling ReadyToStart on a running mode must change neither its state nor its total time.
        run.ReadyToStart();
        Assert.Equal(EGameModeState.Running, run.eGameModeState);
        Assert.Equal(totalTime, run.TotalGameTime);

        int score = ScoreManager.Singleton.Score();
        // GameOver records the current score as the last score, disables the pawn and pauses the
        // game, and a later ReadyToStart cannot bring the mode back out of Over.
        run.GameOver();
        Assert.Equal(EGameModeState.Over, run.eGameModeState);
        Assert.Equal(score, ScoreManager.Singleton.LastScore());
        Assert.False(Player.Pawn.enabled);
        Assert.True(Game.Instance().bGamePaused);
        run.ReadyToStart();
        Assert.Equal(EGameModeState.Over, run.eGameModeState);
    }

    [Fact]
    public void TimeUpEndsTheRunOnlyOnceTheWolfIsOnTheGround()
    {
        StartTimedRun();
        // Runs for at most 30 seconds of frames, touching only on downward slopes, and stops as
        // soon as the pawn leaves the ground.
        for (int i = 0; i < 60 * 30 && Player.Pawn.bOnGround; i++)
        {
            Touch(Player.Pawn.SlopeDirection.y < 0f);
            PlayerLoop.RunFrame(Commands.FrameTime);
        }
        Touch(false);
        Assert.False(Player.Pawn.bOnGround);
        GMTimeRun run = (GMTimeRun)Mode;
        // The clock is emptied while the wolf is airborne; every airborne frame the mode must
        // still be Running.
        run.GameTimeLeft = 0f;
        int framesInTheAir = 0;
        while (!Player.Pawn.bOnGround && framesInTheAir < 600)
        {
            PlayerLoop.RunFrame(Commands.FrameTime);
            Assert.Equal(EGameModeState.Running, run.eGameModeState);
            framesInTheAir++;
        }
        Frames(2);
        Assert.Equal(EGameModeState.Over, run.eGameModeState);
        // More than one airborne frame proves the clock ran out in mid-air and the run only ended
        // after landing.
        Assert.True(framesInTheAir > 1);
    }

    [Fact]
    public void PauseReasonsStackUntilTheLastIsLifted()
    {
        StartTimedRun();
        ShuttlePlayerController player = Player;
        GMTimeRun run = (GMTimeRun)Mode;
        ClickWhenShown("PauseBtn");
        Frames(1);
        Assert.True(player.IsPausedOnlyBecause(EControllerPauseReason.PauseButton));
        // Pause returns false both times, yet after Resume the controller is still held by
        // TouchHelper, so the second reason was recorded anyway.
        Assert.False(player.Pause(EControllerPauseReason.PauseButton));
        Assert.False(player.Pause(EControllerPauseReason.TouchHelper));
        float totalTime = run.TotalGameTime;
        float timeLeft = run.GameTimeLeft;
        Frames(30);
        Assert.Equal(totalTime, run.TotalGameTime);
        Assert.Equal(timeLeft, run.GameTimeLeft);

        ClickWhenShown("ResumeBtn");
        Frames(1);
        Assert.False(Game.Instance().bGamePaused);
        Assert.True(player.IsPausedOnlyBecause(EControllerPauseReason.TouchHelper));
        Vector3 position = player.GetTransform().position;
        Frames(10);
        Assert.Equal(position, player.GetTransform().position);
        // Lifting the last reason returns true; lifting it again returns false, and only then does
        // the wolf move.
        Assert.True(player.Unpause(EControllerPauseReason.TouchHelper));
        Assert.False(player.Unpause(EControllerPauseReason.TouchHelper));
        Frames(10);
        Assert.NotEqual(position, player.GetTransform().position);
    }

    [Fact]
    public void DeadZoneRestartsTheModeTheWolfFellInButNotTheMenu()
    {
        StartInMenu(0, true);
        GameMode menu = Mode;
        Fall();
        Frames(60);
        // Falling in the menu leaves the same mode instance in place.
        Assert.Same(menu, Mode);

        Click("ZenToggle");
        Click("PlayBtn");
        WaitForMode<GMInfiniteRun>(EGameModeState.Running);
        GameMode zen = Mode;
        Fall();
        // In the Zen run the fall replaces the mode with a new GMInfiniteRun instance.
        WaitUntil(() => Mode is GMInfiniteRun && Mode != zen, 3f, "the Zen run again");

        System.IO.File.Delete(PrefsFile);
        Commands.Start();
        WaitForMode<GMTuto>(EGameModeState.Running);
        GameMode tuto = Mode;
        Fall();
        WaitUntil(() => Mode is GMTuto && Mode != tuto, 3f, "the tutorial again");
        // After the tutorial restarts, time runs at normal speed.
        Assert.Equal(1f, Time.timeScale);
    }
}
