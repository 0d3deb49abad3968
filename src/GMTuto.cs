/*
 * Tutorial mode plus static helpers over the saved bNeedTuto flag. TutoCompleted clears the flag
 * and saves, MarkTutoHasNotDone sets it without saving, and IsTutoCompleted reads it. The mode
 * sets up like the timed run but with no timer, prompt or score record. Entering Over only stops
 * the player and pauses the game.
 */
using UnityEngine;
using I2.Loc;

public class GMTuto : GMRun
{
    [SerializeField]
    private UITuto m_GameUI;

    public static void MarkTutoHasNotDone()
    {
        // Not saved here, so the change lasts only until a later save or reload.
        App.Singleton.Data.Tuto.bNeedTuto = true;
    }

    public static void TutoCompleted()
    {
        App.Singleton.Data.Tuto.bNeedTuto = false;
        App.Singleton.Save();
    }

    public static bool IsTutoCompleted()
    {
        return App.Singleton.Data.Tuto.bNeedTuto == false;
    }

    protected override void OnWaitingStart()
    {
        base.OnWaitingStart();

        CameraFade.Singleton.StartFade(new Color(0, 0, 0, 0), 0.5f);
        GameAchievementManager.Instance().StartNewGameplay();
        GameMusic.Instance().PlayNextMusic();
        ShuttlePlayerController.Instance().StartGameplay();
        m_MainSlope.StartGameplay();
        ScoreManager.Singleton.NewScore();
    }

    protected override void OnRunningStart()
    {
        base.OnRunningStart();

        ShuttlePlayerController.Instance().Unpause(EControllerPauseReason.WaitForPlayerStart);
        Game.Instance().bListenToPlayerInput = true;
        m_GameUI.OnPlayerStartPlaying();
    }

    protected override void OnRunningUpdate()
    {
        base.OnRunningUpdate();
    }

    protected override void OnRunningEnd()
    {
        base.OnRunningEnd();
    }

    protected override void OnOverStart()
    {
        base.OnOverStart();
        ShuttlePlayerController.Instance().GameOver();
        Game.Instance().bGamePaused = true;
    }

    public override string GetModeName()
    {
        // Same name as the timed run.
        return "Classic";
    }
}
