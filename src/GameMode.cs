/*
 * Base state machine for game modes. Setting eGameModeState calls the old state's End hook, stores
 * the new state, then calls the new state's Start hook. OnGameUpdate runs the current state's
 * Update hook. A mode registers with GameModeManager at Start, which enters Waiting; ReadyToStart
 * moves Waiting to Running, GameOver moves to Over, and OnGameEnd leaves through the End hook.
 */
using UnityEngine;

public abstract class GameMode : MonoBehaviour
{
    private float m_TotalGameTime;
    private EGameModeState m_eGameModeState;

    public float TotalGameTime
    {
        get
        {
            return m_TotalGameTime;
        }
    }

    public EGameModeState eGameModeState
    {
        get
        {
            return m_eGameModeState;
        }

        protected set
        {
            // Setting the current state again does nothing, so no hook runs twice.
            if (m_eGameModeState != value)
            {
                switch (m_eGameModeState)
                {
                    case EGameModeState.Waiting:
                        OnWaitingEnd();
                        break;
                    case EGameModeState.Running:
                        OnRunningEnd();
                        break;
                    case EGameModeState.Over:
                        OnOverEnd();
                        break;
                    default:
                        break;
                }

                // Stored between the two switches, so End hooks still see the old state and Start
                // hooks see the new one.
                m_eGameModeState = value;

                switch (m_eGameModeState)
                {
                    case EGameModeState.Waiting:
                        OnWaitingStart();
                        break;
                    case EGameModeState.Running:
                        OnRunningStart();
                        break;
                    case EGameModeState.Over:
                        OnOverStart();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    public void OnGameStart()
    {
        eGameModeState = EGameModeState.Waiting;
    }
    
    public void OnGameUpdate()
    {
        switch (m_eGameModeState)
        {
            case EGameModeState.Waiting:
                OnWaitingUpdate();
                break;
            case EGameModeState.Running:
                OnRunningUpdate();
                break;
            case EGameModeState.Over:
                OnOverUpdate();
                break;
            default:
                break;
        }
    }

    public void OnGameEnd()
    {
        eGameModeState = EGameModeState.None;
    }

    protected virtual void Start()
    {
        if (GameModeManager.Singleton)
        {
            // Without a GameModeManager the mode is not registered and Waiting is not started from
            // here.
            GameModeManager.Singleton.CurrentGameMode = this;
        }
    }

    protected virtual void OnWaitingStart()
    {
        GameCamera.Singleton.Reset(this);
        GameAchievementManager.Instance().LevelUp(-1);
    }
    protected virtual void OnWaitingUpdate()
    {

    }
    protected virtual void OnWaitingEnd()
    {

    }

    protected virtual void OnRunningStart()
    {
        // Counts only Running time, reset each time Running starts and frozen while paused.
        m_TotalGameTime = 0f;
    }
    protected virtual void OnRunningUpdate()
    {
        if (!Game.Instance().bGamePaused)
        {
            m_TotalGameTime += Time.deltaTime;
        }
    }
    protected virtual void OnRunningEnd()
    {

    }
    protected virtual void OnOverStart()
    {

    }
    protected virtual void OnOverUpdate()
    {

    }
    protected virtual void OnOverEnd()
    {

    }

    public void ReadyToStart()
    {
        // Ignored in any other state, so a repeat call or one during Over does nothing.
        if (eGameModeState == EGameModeState.Waiting)
        {
            eGameModeState = EGameModeState.Running;
        }
    }
    
    public void GameOver()
    {
        eGameModeState = EGameModeState.Over;
    }
    
    public abstract string GetModeName();
}
