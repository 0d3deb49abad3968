/*
 * Timed mode. A countdown is reset to the initial time (60 s by default) when Waiting starts and
 * drains while Running and unpaused. The run ends once time is out, the player is grounded, the
 * background is not changing and the ad helper is idle, but the first time only after one ad
 * offer. Leaving Running records the score; entering Over stops the player, pauses the game, saves
 * a screenshot and starts the level-up UI.
 */
using UnityEngine;
using I2.Loc;

public class GMTimeRun : GMRun
{
    [SerializeField]
    private UIGame m_GameUI;

    [SerializeField]
    private float m_InitialGameTime = 60f;
    [SerializeField]
    private float m_GameTimeLeft = -1f;

    public float GameTimeLeft
    {
        get
        {
            return m_GameTimeLeft;
        }
        set
        {
            // Clamped to 0..initial, so with 60 s a write of 75 stores 60 and -2 stores 0.
            m_GameTimeLeft = Mathf.Clamp(value, 0f, m_InitialGameTime);
        }
    }

    public float GetPercentGameCompletion()
    {
        // With 60 s initial and 15 s left: 1 - 15/60 = 0.75.
        return 1f - GameTimeLeft / m_InitialGameTime;
    }

    protected override void OnWaitingStart()
    {
        base.OnWaitingStart();

        CameraFade.Singleton.StartFade(new Color(0, 0, 0, 0), 0.5f);
        GameTimeLeft = m_InitialGameTime;
        GUIPrompt.Instance().PrintMessage(LocalizationManager.GetTermTranslation("Run/CanYouReachT10"), EGUIPromptPriotity.High, Color.white, EGUIPromptType.CenterScreen);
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

    bool m_bShowedAd;
    protected override void OnRunningUpdate()
    {
        base.OnRunningUpdate();

        if (!Game.Instance().bGamePaused)
        {
            // Writes the field, not the clamped setter, so the value can dip below zero; the <= 0
            // test below still catches it.
            m_GameTimeLeft -= Time.deltaTime;
        }

        ShuttlePlayerController controller = ShuttlePlayerController.Instance();
        if (controller && controller.Pawn.bOnGround && GameTimeLeft <= 0f &&
            !Background.Instance().IsChanging() && !WatchAd.Singleton.bBusy)
        {
            if (m_bShowedAd)
            {
                eGameModeState = EGameModeState.Over;
            }
            else
            {
                m_bShowedAd = true;
                // A refused offer ends the run at once; an accepted one sets the flag, so the next
                // frame meeting all conditions goes to Over.
                if (!WatchAd.Singleton.AskWatchAd())
                {
                    eGameModeState = EGameModeState.Over;
                }
            }
        }
    }

    protected override void OnRunningEnd()
    {
        base.OnRunningEnd();

        ScoreManager.Singleton.RecordScore();
    }

    protected override void OnOverStart()
    {
        base.OnOverStart();

        ShuttlePlayerController.Instance().GameOver();
        Game.Instance().bGamePaused = true;
        ScreenCapture.CaptureScreenshot("GameScreenshot.png");
        m_GameUI.StartLevelUp();
    }

    public override string GetModeName()
    {
        return "Classic";
    }
}
