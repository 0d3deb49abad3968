/*
 * Scene-level singleton that holds run settings and spawns wolves. Every 15 to 25 s of unpaused
 * Running, it spawns a random AI prefab just past the screen's right edge and points its pawn at
 * the background slope. When the pause flag changes, every ShuttleController is paused or unpaused
 * with the PauseButton reason. The static game mode picks between the timed and infinite runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene loads; GMMenuRun reads it to choose the next run.
    /// </summary>
    public static EGameMode s_eGameMode;

    private static Game m_Instance = null;

    public List<GameObject> m_aAIPrefab;

    private bool m_bListenToPlayerInput;

    private float m_TimeLastOnScreenAI;
    /// <summary>
    /// Random gap of 15 to 25 s, drawn again after each spawn.
    /// </summary>
    private float m_TimeBeforeNewWolf;

    public Slope m_BackgroundSlope;

    public float m_CloudAltitude = 40f;
    public float m_SpaceAltitude = 61f;
    public Color m_ForcedPrimaryColor = Color.black;

    public EProceduralGenerationType m_ProceduralGenerationType = EProceduralGenerationType.None;

    /// <summary>
    /// Starts paused, so the first write of false fires OnUnpause.
    /// </summary>
    public bool m_bGamePaused = true;

    public static void UnlockInfiniteRun()
    {
        App.Singleton.Data.bZenModeUnlocked = true;
        App.Singleton.Save();
    }

    public void OnBuyInfiniteRun()
    {
        UnlockInfiniteRun();
    }

    public float CloudAltitude
    {
        get
        {
            return m_CloudAltitude;
        }
    }

    public float SpaceAltitude
    {
        get
        {
            return m_SpaceAltitude;
        }
    }
    
    public bool bListenToPlayerInput
    {
        get
        {
            // Reported off while the tutorial is active, whatever was last set.
            return m_bListenToPlayerInput && !Tuto.IsTutoActive();
        }
        set
        {
            m_bListenToPlayerInput = value;
        }
    }

    public Color ForcedPrimaryColor
    {
        get
        {
            return m_ForcedPrimaryColor;
        }
    }

    public EProceduralGenerationType ProceduralGenerationType
    {
        get
        {
            return m_ProceduralGenerationType;
        }
    }

    public bool bGamePaused
    {
        get
        {
            return m_bGamePaused;
        }

        set
        {
            // Hooks fire only on a real change, so setting true twice pauses the controllers once.
            if (value)
            {
                if (!m_bGamePaused)
                {
                    OnPause();
                }
            }
            else
            {
                if (m_bGamePaused)
                {
                    OnUnpause();
                }
            }
            m_bGamePaused = value;
        }
    }

    public float TimeLastOnScreenAI
    {
        get
        {
            return m_TimeLastOnScreenAI;
        }

        set
        {
            m_TimeLastOnScreenAI = value;
        }
    }

    public static Game Instance()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
        // -1 leaves the frame rate to the platform default.
        Application.targetFrameRate = -1;
        // TimeLastOnScreenAI starts now, so the first wolf comes 15 to 25 s after the scene loads.
        m_TimeLastOnScreenAI = Time.time;
        m_TimeBeforeNewWolf = UnityEngine.Random.Range(15f, 25f);
    }

    public void SetInfiniteModeActive(bool bActive)
    {
        if (bActive)
        {
            s_eGameMode = EGameMode.Infinite;
        }
        else
        {
            s_eGameMode = EGameMode.Classic;
        }
    }

    private void OnPause()
    {
        ShuttleController[] shuttleControllers = FindObjectsOfType<ShuttleController>();
        for (int i = 0; i < shuttleControllers.Length; ++i)
        {
            shuttleControllers[i].Pause(EControllerPauseReason.PauseButton);
        }
    }

    private void OnUnpause()
    {
        ShuttleController[] shuttleControllers = FindObjectsOfType<ShuttleController>();
        for (int i = 0; i < shuttleControllers.Length; ++i)
        {
            shuttleControllers[i].Unpause(EControllerPauseReason.PauseButton);
        }
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    float normalizeRange(float value, float min, float max, float newMin, float newMax)
    {
        return newMin + (newMax - newMin) * ((value - min) / (max - min));
    }

    void Update()
    {
        // When unpaused, GameModeManager.Singleton and its CurrentGameMode must exist, or this
        // throws.
        if (!bGamePaused && GameModeManager.Singleton.CurrentGameMode.eGameModeState == EGameModeState.Running)
        {
            // With the last spawn at 100 s and a gap of 18 s, a wolf spawns on the first such
            // frame after 118 s; outside code setting TimeLastOnScreenAI also pushes this back.
            if (Time.time > TimeLastOnScreenAI + m_TimeBeforeNewWolf)
            {
                m_TimeBeforeNewWolf = UnityEngine.Random.Range(15f, 25f);

                // Spawned 3 units right of the visible area at y 0, so it enters from off-screen.
                GameObject wolf = Instantiate(m_aAIPrefab[Random.Range(0, m_aAIPrefab.Count)], new Vector3(GameCamera.Singleton.BoundScreenMaxX + 3f, 0f, 0f), Quaternion.identity);
                TimeLastOnScreenAI = Time.time;

                // The prefab needs a ShuttlePawn on itself or a child, or this throws.
                wolf.GetComponentInChildren<ShuttlePawn>().Slope = m_BackgroundSlope;
            }
        }
    }
}
