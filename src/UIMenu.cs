/*
 * Runs the main menu as a two-state machine, main and settings, layered on the transition manager
 * that shows each state's panels. Start builds the states and shows the best score, but pushes no
 * state. The main state is pushed only when OnEndOnTransition is called. One settings button acts
 * as a toggle: each state adds its own click listener on entry and removes it on exit, so a click
 * always moves to the other state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMenu : UITransitionManager
{
	static UIMenu s_Instance = null;

    public static UIMenu Singleton { get { return s_Instance; } }

    [Header("Main")]
    [SerializeField]
    Button m_BtnSetting = null;

    [SerializeField]
    TextMeshProUGUI m_TextScore = null;

	Gear.AI.gear_SimpleFSM m_FSM;
	Gear.AI.gear_SimpleFSM.State m_StateMain = new Gear.AI.gear_SimpleFSM.State();
	Gear.AI.gear_SimpleFSM.State m_StateSetting = new Gear.AI.gear_SimpleFSM.State();

	protected override void Awake()
	{
		base.Awake();

		// Set after base.Awake, so the transition list is already gathered when other code reaches
		// the menu through Singleton.
		s_Instance = this;
	}

    // Use this for initialization
    void Start ()
    {   
        m_StateMain.OnStart = new Gear.AI.gear_SimpleFSM.State.StateStartMethod(OnMainStart);
        m_StateMain.OnUpdate = new Gear.AI.gear_SimpleFSM.State.StateUpdateMethod(OnMainUpdate);
        m_StateMain.OnEnd = new Gear.AI.gear_SimpleFSM.State.StateEndMethod(OnMainEnd);

        m_StateSetting.OnStart = new Gear.AI.gear_SimpleFSM.State.StateStartMethod(OnSettingStart);
        m_StateSetting.OnUpdate = new Gear.AI.gear_SimpleFSM.State.StateUpdateMethod(OnSettingUpdate);
        m_StateSetting.OnEnd = new Gear.AI.gear_SimpleFSM.State.StateEndMethod(OnSettingEnd);

        m_TextScore.text = App.Singleton.Data.Score.BestScore.ToString();

		// No state is pushed here; until OnEndOnTransition runs, the main state's listener is not
		// registered, so the settings button does nothing.
		m_FSM = new Gear.AI.gear_SimpleFSM();
	}

	public void OnEndOnTransition()
	{
		m_FSM.PushState(m_StateMain, true);
	}


	protected override void Update()
	{
		base.Update();
		m_FSM.Update();	
	}

	void OnClickSetting()
	{
		m_FSM.ReplaceState (m_StateSetting);
	}
		
	void OnMainStart(Gear.AI.gear_SimpleFSM.State previousState)
	{
        m_BtnSetting.onClick.AddListener(OnClickSetting);

        // Main panels show over 0.75 s with no delay, and panels not listed for "Main" hide over
        // 0.5 s.
        UpdateTransition ("Main", 0.75f, 0.0f, 0.5f, 0.0f);
	}

	void OnMainUpdate()
	{
	}

    void OnMainEnd(Gear.AI.gear_SimpleFSM.State nextState)
    {
        m_BtnSetting.onClick.RemoveListener(OnClickSetting);
    }

    void OnClickMain()
	{
		m_FSM.ReplaceState (m_StateMain);
	}

	void OnSettingStart(Gear.AI.gear_SimpleFSM.State previousState)
    {
		// The same button is rewired to go back, so its removal in OnSettingEnd must match this
		// listener exactly.
		m_BtnSetting.onClick.AddListener(OnClickMain);

		UpdateTransition ("Setting", 0.5f, 0.5f, 0.5f, 0.0f);
	}

	void OnSettingUpdate()
	{
	}

	void OnSettingEnd(Gear.AI.gear_SimpleFSM.State nextState)
    {
		m_BtnSetting.onClick.RemoveListener(OnClickMain);
    }
		
    public void OnLocalizationChangedForGoals()
    {
        if (GameAchievementManager.Instance())
        {
            // Replaces the translation with the full text of the current goals, only when an
            // achievement manager exists.
            I2.Loc.Localize.MainTranslation = GameAchievementManager.Instance().GetCurrentAchievementsStrFull();
        }
    }
}
