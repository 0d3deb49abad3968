/*
 * Endless run mode. Entering Waiting runs the GMRun setup (camera reset, player spawn), fades the
 * screen to clear over half a second and shows a centered prompt. It also restarts achievements,
 * music, slope, score and the player. Entering Running lifts the player's start pause and turns
 * input on.
 */
using UnityEngine;
using I2.Loc;

public class GMInfiniteRun : GMRun
{
    public override string GetModeName()
    {
        return "Infinite";
    }

    protected override void OnWaitingStart()
    {
        base.OnWaitingStart();

        CameraFade.Singleton.StartFade(new Color(0, 0, 0, 0), 0.5f);

        GUIPrompt.Instance().PrintMessage( LocalizationManager.GetTermTranslation("Run/Enjoy"), EGUIPromptPriotity.High, Color.white, EGUIPromptType.CenterScreen);
        GameAchievementManager.Instance().StartNewGameplay();
        GameMusic.Instance().PlayNextMusic();
        m_MainSlope.StartGameplay();
        ScoreManager.Singleton.NewScore();
        ShuttlePlayerController.Instance().StartGameplay();
    }

    protected override void OnRunningStart()
    {
        base.OnRunningStart();

        // Only the pause held for WaitForPlayerStart is lifted, so the player cannot move before
        // Running begins.
        ShuttlePlayerController.Instance().Unpause(EControllerPauseReason.WaitForPlayerStart);
        Game.Instance().bListenToPlayerInput = true;
    }
}
