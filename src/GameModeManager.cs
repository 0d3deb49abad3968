/*
 * Singleton that owns the current game mode and switches scenes. Start loads scene 4 if saved data
 * needs the tutorial, else scene 1. Each GoTo method fades to black over half a second, then loads
 * scene 1, 2, 3 or 4; both runs send the player to the tutorial until it is done. Update is
 * forwarded to the current mode each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameModeManager : MonoBehaviour
{
    private static GameModeManager s_Instance;
    private GameMode m_CurrentGameMode;

    public static GameModeManager Singleton
    {
        get
        {
            return s_Instance;
        }
    }

    public GameMode CurrentGameMode
    {
        get
        {
            return m_CurrentGameMode;
        }
        set
        {
            // The old mode is ended before the new one starts; assigning the same mode does
            // nothing.
            if (m_CurrentGameMode != value)
            {
                if (m_CurrentGameMode)
                {
                    m_CurrentGameMode.OnGameEnd();
                }

                m_CurrentGameMode = value;

                if (m_CurrentGameMode)
                {
                    m_CurrentGameMode.OnGameStart();
                }
            }
        }
    }

    void Awake()
    {
        s_Instance = this;
    }
    
    void Start()
    {
        if (App.Singleton.Data.Tuto.bNeedTuto)
        {
            SceneManager.LoadScene(4);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
    }

    void Update()
    {
        if (m_CurrentGameMode)
        {
            m_CurrentGameMode.OnGameUpdate();
        }
    }

    public void GoToMenu()
    {
        StartCoroutine(GoTo_Internal(1));
    }

    public void GoToTimeRun()
    {
        if (!GMTuto.IsTutoCompleted())
        {
            GoToTuto();
        }
        else
        {
            StartCoroutine(GoTo_Internal(2));
        }
    }

    public void GoToInfiniteRun()
    {
        if (!GMTuto.IsTutoCompleted())
        {
            GoToTuto();
        }
        else
        {
            StartCoroutine(GoTo_Internal(3));
        }
    }

    public void GoToTuto()
    {
        StartCoroutine(GoTo_Internal(4));
    }

    IEnumerator GoTo_Internal(int sceneIndex)
    {
        CameraFade.Singleton.StartFade(Color.black, 0.5f);
        // Restores normal time scale before the load; the wait uses unscaled time, matching the
        // 0.5 s fade.
        Time.timeScale = 1;
        yield return new WaitForSecondsRealtime(0.5f);
        SceneManager.LoadScene(sceneIndex);
    }
}
