/*
 * Drives the in-game HUD through four screens (playing, paused, level-up and score) with a
 * gear_SimpleFSM whose states are wired to this class's OnStart/OnUpdate/OnEnd handlers in Start.
 * Button clicks only set flags such as m_bWantToPause, and the active state's update polls them
 * each frame to switch states. Each state adds its button listeners on start and removes them on
 * end. Game code enters the end-of-run flow by calling StartLevelUp, which fills in the score and
 * achievement texts. Level-up then advances to the score screen, possibly after an interstitial
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using I2.Loc;
using TMPro;
using Gear.AI;
using UnityEngine.Advertisements;

public class UIGame : UITransitionManager
{
    [Header("Playing")]
    [SerializeField]
    private Button              m_BtnPause = null;
    [SerializeField]
    private Button              m_BtnHelp = null;
    [SerializeField]
    private UITransition        m_PanelGoals = null;
    [SerializeField]
    private TextMeshProUGUI     m_TextGoals = null;


    [Header("Paused")]
    [SerializeField]
    private UITab               m_PauseTab = null;
    [SerializeField]
    private TextMeshProUGUI     m_TextScore = null;
    [SerializeField]
    private Button              m_BtnResume = null;


    /// <summary>
    /// Shared pause request: set by the pause and help buttons, cleared by resume, and read by the
    /// playing and paused states.
    /// </summary>
    private bool                m_bWantToPause = false;

    [Header("Level up")]
    [SerializeField]
    private Button              m_BtnLevelUpNext = null;
    [SerializeField]
    private TextMeshProUGUI     m_TextGameOverLevelUp = null;
    [SerializeField]
    private TextMeshProUGUI     m_TextLevelUpStage1NewLevel = null;
    [SerializeField]
    private TextMeshProUGUI     m_TextGameOverLevelUpStage2 = null;

    [Header("Score")]
    [SerializeField]
    private TextMeshProUGUI     m_TextGameOverScore = null;
    [SerializeField]
    private GameObject          m_PanelZenModeUnlock = null;
    [SerializeField]
    private RectTransform       m_ScorePanel = null;
    [SerializeField]
    private RectTransform       m_ScoreMessagePanel = null;
    

    private gear_SimpleFSM  m_FSM = null;

    private gear_SimpleFSM.State    m_StatePlaying = new gear_SimpleFSM.State();
    private gear_SimpleFSM.State    m_StatePaused = new gear_SimpleFSM.State();
    private gear_SimpleFSM.State    m_StateLevelUp = new gear_SimpleFSM.State();
    private gear_SimpleFSM.State    m_StateScore = new gear_SimpleFSM.State();

    /// <summary>
    /// Set once an interstitial is shown, so that further Next clicks are ignored while its
    /// callback is pending.
    /// </summary>
    private bool m_bWaitingForAd = false;

    /// <summary>
    /// Tab name handed to m_PauseTab when the pause screen opens.
    /// </summary>
    private string  m_TabToOpen = string.Empty;

    void Start()
    {
        m_StatePlaying.OnStart = OnPlayingStart;
        m_StatePlaying.OnUpdate = OnPlayingUpdate;
        m_StatePlaying.OnEnd = OnPlayingEnd;

        m_StatePaused.OnStart = OnPausedStart;
        m_StatePaused.OnUpdate = OnPausedUpdate;
        m_StatePaused.OnEnd = OnPausedEnd;

        m_StateLevelUp.OnStart = OnLevelUpStart;
        m_StateLevelUp.OnUpdate = OnLevelUpUpdate;
        m_StateLevelUp.OnEnd = OnLevelUpEnd;

        m_StateScore.OnStart = OnScoreStart;
        m_StateScore.OnUpdate = OnScoreUpdate;
        m_StateScore.OnEnd = OnScoreEnd;

        m_FSM = new gear_SimpleFSM();
        // The FSM exists only from here on, and Update relies on it.
        m_FSM.PushState(m_StatePlaying, true);

        m_TextGoals.SetText(GameAchievementManager.Instance().GetCurrentAchievementsStr());
    }

    protected override void Update()
    {
        // Base transitions update before the FSM, so a state change made this frame is picked up
        // on the next base update.
        base.Update();
        m_FSM.Update();
    }

    /// <summary>
    /// Clearing m_PanelGoals makes this run at most once; later calls from pause or player start do
    /// nothing.
    /// </summary>
    private void HideGoals(float duration)
    {
        if (m_PanelGoals)
        {
            m_PanelGoals.Duration = duration;
            m_PanelGoals.Hide();
            m_PanelGoals = null;
        }
    }

    private void OnClickPause()
    {
        m_bWantToPause = true;
        m_TabToOpen = "Score";
    }

    private void OnClickHelp()
    {
        // OnClickPause sets the tab to "Score" first, so the override to "Help" must come after
        // it.
        OnClickPause();
        m_TabToOpen = "Help";
    }

    public void OnPlayerStartPlaying()
    {
        HideGoals(0.25f);
    }

    private void OnPlayingStart(gear_SimpleFSM.State previousState)
    {
        m_BtnPause.onClick.AddListener(OnClickPause);
        if (m_BtnHelp)
        {
            m_BtnHelp.onClick.AddListener(OnClickHelp);
        }
        UpdateTransition("Playing", 0.25f, 0.25f, 0.25f, 0.0f);
    }

    private void OnPlayingUpdate()
    {
        if(m_bWantToPause)
        {
            m_FSM.ReplaceState(m_StatePaused);
        }
    }


    private void OnPlayingEnd(gear_SimpleFSM.State nextState)
    {
        m_BtnPause.onClick.RemoveListener(OnClickPause);
        if (m_BtnHelp)
        {
            m_BtnHelp.onClick.RemoveListener(OnClickHelp);
        }
    }


    private void OnClickResume()
    {
        m_bWantToPause = false;
    }

    private void OnPausedStart(gear_SimpleFSM.State previousState)
    {
        // The tab is chosen before the transition so the panel opens on the requested page.
        m_PauseTab.SetTab(m_TabToOpen);
        HideGoals(0.25f);
        m_BtnResume.onClick.AddListener(OnClickResume);
        Game.Instance().bGamePaused = true;
        GameMusic.Instance().PauseGame(false, 1.0f);
        UpdateTransition("Paused", 0.25f, 0.25f, 0.25f, 0.0f);
        m_TextScore.SetText(GameAchievementManager.Instance().GetCurrentAchievementsStrFull());
    }

    private void OnPausedUpdate()
    {
        if(!m_bWantToPause)
        {
            m_FSM.ReplaceState(m_StatePlaying);
        }
    }


    private void OnPausedEnd(gear_SimpleFSM.State nextState)
    {
        m_BtnResume.onClick.RemoveListener(OnClickResume);
        Game.Instance().bGamePaused = false;
        GameMusic.Instance().ResumeGame(false);
    }

    public void StartLevelUp()
    {
        // The games-played count goes up once per run, before the level-up state starts.
        ++App.Singleton.NbGamePlayed;
        m_FSM.ReplaceState(m_StateLevelUp);
    }

    private void OnLevelUpStart(gear_SimpleFSM.State previousState)
    {
        m_BtnLevelUpNext.onClick.AddListener(OnClickLevelUpNext);

        int nbLevels = ShuttlePlayerController.Instance().Pawn.NbLevels;
        int lastScore = ScoreManager.Singleton.LastScore();
        // The score is added to the best before the best is read back. If lastScore is 120 and the
        // stored best is 120, the text is "Run/NewBestScore"; if the best is 150, it is
        // "Run/BestScore: 150".
        ScoreManager.Singleton.AddScoreToPlayerBestScore(lastScore);
        int playerBestScore = ScoreManager.Singleton.GetPlayerBestScore();
        string textPlayerBestScore = (lastScore >= playerBestScore ? LocalizationManager.GetTermTranslation("Run/NewBestScore") : LocalizationManager.GetTermTranslation("Run/BestScore") + ": " + playerBestScore);
        // Builds two lines, e.g. "Territory 3", then a smaller star line with the points, followed
        // by the best-score line.
        string textGameOverScore = LocalizationManager.GetTermTranslation("Run/Territory") + " " + nbLevels + "\n" +
            "<size=60%><sprite name=\"UI_Star\"> " + lastScore + " " + LocalizationManager.GetTermTranslation("Run/Points") + "\n" + textPlayerBestScore;
        m_TextGameOverScore.SetText(textGameOverScore);

        // This text is captured before LevelUp runs, so it shows the achievements as they were
        // before the level change.
        m_TextGameOverLevelUp.SetText(GameAchievementManager.Instance().GetCurrentAchievementsStrFull());

        ScoreManager.Singleton.ReportScore(OnScoreReported);

        // The event name embeds the mode name, e.g. a mode named X gives "On_X_GameOver".
        string analyticsEvent = "On_" + GameModeManager.Singleton.CurrentGameMode.GetModeName() + "_GameOver";
        Analytics.CustomEvent(analyticsEvent, new Dictionary<string, object>
          {
            { "Level", "Level_" + nbLevels.ToString() },
            { "Time", GameModeManager.Singleton.CurrentGameMode.TotalGameTime }
          });

        bool bBestLevelUp = GameAchievementManager.Instance().LevelUp();
        // Set after LevelUp, so stage 2 shows the updated achievements.
        m_TextGameOverLevelUpStage2.SetText(GameAchievementManager.Instance().GetCurrentAchievementsStrFull());

        // On a level-up the coroutine plays stage 1 before stage 2; otherwise the screen goes
        // straight to stage 2.
        if (bBestLevelUp)
        {
            StartCoroutine(LevelingUp());
        }
        else
        {
            UpdateTransition("LevelUpStage2", 0.5f, 2.0f, 0.25f, 1.75f);
        }


        IAPPurchaser    zenModeIAP = m_PanelZenModeUnlock.GetComponentInChildren<IAPPurchaser>();
        // When there is no unlock offer to show, the message panel is hidden and the score panel
        // is stretched to span 15%–90% of the parent height with no top offset.
        if (App.Singleton.Data.bZenModeUnlocked || (null != zenModeIAP && !zenModeIAP.UITransitionCanShow()) )
        {
            m_ScoreMessagePanel.gameObject.SetActive(false);
            m_ScorePanel.anchorMin = new Vector2(0.0f, 0.15f);
            m_ScorePanel.anchorMax = new Vector2(1.0f, 0.9f);
            m_ScorePanel.offsetMax = new Vector2(m_ScorePanel.offsetMax.x, 0.0f);
        }
    }

    public void OnModifyLocalizationLabelTerritory()
    {
        // Appends the current level count to the translated label, e.g. "Territory" becomes
        // "Territory 3". It skips empty translations and runs only while a player controller
        // exists.
        if (string.IsNullOrEmpty(Localize.MainTranslation)) return;
        if (ShuttlePlayerController.Instance () != null)
        {
            Localize.MainTranslation += " " + ShuttlePlayerController.Instance ().Pawn.NbLevels;
        }
    }

    private IEnumerator LevelingUp()
    { 
        // All waits use real time and the punch ignores the time scale, so the sequence plays even
        // while game time is slowed or stopped.
        UpdateTransition("LevelUpStage1", 0.5f, 2.0f, 0.25f, 1.75f);

        float   bounceAmount = 1.0f;
        // Lets stage 1 finish showing before the sound and the bounce start.
        yield return new WaitForSecondsRealtime(2.5f);

        SoundFxManager.Singleton.PlayLevelUpFx();
        iTween.PunchScale(m_TextLevelUpStage1NewLevel.gameObject, iTween.Hash("amount", new Vector3(bounceAmount, bounceAmount, bounceAmount), "time", 1.5f, "ignoretimescale", true));
        // Waits out the 1.5 s punch before moving to stage 2.
        yield return new WaitForSecondsRealtime(1.5f);
        UpdateTransition("LevelUpStage2", 0.5f, 0.75f, 0.5f, 0.0f);
    }

    private void OnScoreReported(bool bSuccess)
    {
        Debug.Log("Score reported: " + bSuccess);
    }

    private void OnLevelUpUpdate()
    {
    }

    private void OnLevelUpEnd(gear_SimpleFSM.State nextState)
    {
        m_BtnLevelUpNext.onClick.RemoveListener(OnClickLevelUpNext);
    }


    private void OnClickLevelUpNext()
    {
        // Ignores repeated clicks while an ad is pending.
        if (m_bWaitingForAd) return;
        // If no ad is shown, the score screen opens at once; otherwise the switch is deferred to
        // OnAdShown.
        if (!AdManager.Singleton.TryShowInterstitialAd(OnAdShown, false))
        {
            m_FSM.ReplaceState(m_StateScore);
        }
        else
        {
            m_bWaitingForAd = true;
        }
    }

    /// <summary>
    /// Any ad result, whether finished, skipped or failed, moves on to the score screen.
    /// </summary>
    private void OnAdShown(ShowResult result)
    {
        m_FSM.ReplaceState(m_StateScore);
    }

    private void OnScoreStart(gear_SimpleFSM.State previousState)
    {
        UpdateTransition("Score", 0.5f, 1.0f, 0.5f, 0.25f);
    }

    private void OnScoreUpdate()
    {
    }

    private void OnScoreEnd(gear_SimpleFSM.State nextState)
    {
    }

}
