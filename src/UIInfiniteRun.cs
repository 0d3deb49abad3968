/*
 * Switches the in-run interface between a playing state and a paused state with a simple state
 * machine. Button clicks only set a pause flag and choose which tab to open. Each frame, the
 * active state's update reads that flag and swaps states. Entering a state wires its buttons and
 * asks the base manager to show that state's panels; leaving it unwires them. Entering and leaving
 * the pause also set the game's paused flag and pause or resume the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfiniteRun : UITransitionManager
{

    [SerializeField][Header("Playing")]
    private Button m_BtnPause = null;

    [SerializeField]
    private Button m_BtnHelp = null;

    [Header("Paused")]
    [SerializeField]
    private UITab m_PauseTab = null;

    [SerializeField]
    private Button m_BtnResume = null;

    /// <summary>
    /// Tab name passed to the pause tab strip when pausing: "Settings" from the pause button,
    /// "Help" from the help button.
    /// </summary>
    private string m_TabToOpen = string.Empty;

    private bool m_bWantToPause = false;

    private Gear.AI.gear_SimpleFSM m_FSM = null;
	private Gear.AI.gear_SimpleFSM.State m_StatePlaying = new Gear.AI.gear_SimpleFSM.State();
	private Gear.AI.gear_SimpleFSM.State m_StatePaused = new Gear.AI.gear_SimpleFSM.State();

	private void Start()
	{ 
		m_StatePlaying.OnStart = new Gear.AI.gear_SimpleFSM.State.StateStartMethod(OnPlayingStart);
		m_StatePlaying.OnUpdate = new Gear.AI.gear_SimpleFSM.State.StateUpdateMethod(OnPlayingUpdate);
        m_StatePlaying.OnEnd = new Gear.AI.gear_SimpleFSM.State.StateEndMethod(OnPlayingEnd);

        m_StatePaused.OnStart = new Gear.AI.gear_SimpleFSM.State.StateStartMethod(OnPausedStart);
        m_StatePaused.OnUpdate = new Gear.AI.gear_SimpleFSM.State.StateUpdateMethod(OnPausedUpdate);
        m_StatePaused.OnEnd = new Gear.AI.gear_SimpleFSM.State.StateEndMethod(OnPausedEnd);

        m_FSM = new Gear.AI.gear_SimpleFSM();

		m_FSM.PushState(m_StatePlaying, true);
	}

	protected override void Update()
	{
		base.Update();
		// The base update runs first, so transitions queued behind a failing condition are retried
		// before any state change in this frame.
		m_FSM.Update();	
	}

    void OnClickPause()
    {
        m_bWantToPause = true;
        m_TabToOpen = "Settings";
    }

    void OnClickHelp()
    {
        OnClickPause();
        // Set after OnClickPause, so "Help" overrides the "Settings" value that call writes.
        m_TabToOpen = "Help";
    }

    void OnPlayingStart(Gear.AI.gear_SimpleFSM.State previousState)
    {
        m_BtnPause.onClick.AddListener(OnClickPause);
        
        // The help button is optional; when it is absent, only the pause button is wired.
        if (m_BtnHelp)
        {
            m_BtnHelp.onClick.AddListener(OnClickHelp);
        }

        // Panels listed for "Playing" slide in over 0.25 s after a 0.25 s realtime delay; panels
        // not listed for it start hiding at once, also over 0.25 s.
        UpdateTransition("Playing", 0.25f, 0.25f, 0.25f, 0.0f);
    }

    void OnPlayingUpdate()
    {
        if (m_bWantToPause)
        {
            // The switch happens here and not in the click handler, so clicks only record intent
            // and state changes happen at one point in the frame.
            m_FSM.ReplaceState(m_StatePaused);
        }
    }

    void OnPlayingEnd(Gear.AI.gear_SimpleFSM.State nextState)
    {
        m_BtnPause.onClick.RemoveListener(OnClickPause);

        if (m_BtnHelp)
        {
            m_BtnHelp.onClick.RemoveListener(OnClickHelp);
        }
    }

    void OnClickResume()
    {
        m_bWantToPause = false;
    }

    void OnPausedStart(Gear.AI.gear_SimpleFSM.State previousState)
    {
        // Opens the tab chosen by the last click; if that tab is not found, the tab strip keeps
        // its current tab.
        m_PauseTab.SetTab(m_TabToOpen);
        m_BtnResume.onClick.AddListener(OnClickResume);
        Game.Instance().bGamePaused = true;

        GameMusic.Instance().PauseGame(false);

        UpdateTransition("Paused", 0.25f, 0.25f, 0.25f, 0.0f);
    }

    public void OnModifyLocalizationLabelTerritory()
    {
        if (!string.IsNullOrEmpty(I2.Loc.Localize.MainTranslation))
        {
            if (ShuttlePlayerController.Instance() != null)
            {
                // Appends the current level count after a space: a translation "X" with 3 levels
                // becomes "X 3". An empty translation or a missing player controller leaves it
                // unchanged.
                I2.Loc.Localize.MainTranslation = I2.Loc.Localize.MainTranslation + " " + ShuttlePlayerController.Instance().Pawn.NbLevels;
            }
        }
    }

    void OnPausedUpdate()
    {
        if (!m_bWantToPause)
        {
            m_FSM.ReplaceState(m_StatePlaying);
        }
    }

    void OnPausedEnd(Gear.AI.gear_SimpleFSM.State nextState)
    {
        m_BtnResume.onClick.RemoveListener(OnClickResume);
        // The paused flag is cleared in the end hook, so any exit from the paused state restores
        // play.
        Game.Instance().bGamePaused = false;

        GameMusic.Instance().ResumeGame();
    }
}
