/*
 * Camera singleton that survives scene loads and tracks its per-frame movement and the world
 * rectangle seen on screen. Awake turns on touch-as-mouse input, sets full-screen resolution and
 * places the camera. Start blacks the screen at once, and Reset, called by GameMode when Waiting
 * starts, restores zoom and position. LateUpdate refreshes the movement delta and screen bounds
 * after Update has moved the camera.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    private static GameCamera s_Instance = null;

    public static GameCamera Singleton
    {
        get
        {
            return s_Instance;
        }
    }

    public int m_NbStartGame = 0;

    private Vector2 m_BoundScreenX = Vector2.zero;
    /// <summary>
    /// Each Vector2 keeps min in x and max in y; both stay zero while Camera.main is null.
    /// </summary>
    private Vector2 m_BoundScreenY = Vector2.zero;

    public float BoundScreenMinX
    {
        get
        {
            return m_BoundScreenX.x;
        }
    }

    public float BoundScreenMaxX
    {
        get
        {
            return m_BoundScreenX.y;
        }
    }

    public float BoundScreenMinY
    {
        get
        {
            return m_BoundScreenY.x;
        }
    }

    public float BoundScreenMaxY
    {
        get
        {
            return m_BoundScreenY.y;
        }
    }

    private bool m_bGameLoaded = true;
    public bool bGameLoaded
    {
        get
        {
            return m_bGameLoaded;
        }
    }

    private Vector3 m_LastPosition = Vector3.zero;
    private Vector3 m_DeltaPosition = Vector3.zero;
    public Vector3 DeltaPosition
    {
        get
        {
            return m_DeltaPosition;
        }
    }

    private float m_CoefScreenResolution = 1;

    public float CoefScreenResolution
    {
        get
        {
            return m_CoefScreenResolution;
        }
    }

    void Awake()
    {
        s_Instance = this;
        DontDestroyOnLoad(gameObject);

        Input.simulateMouseWithTouches = true;

        // With the coefficient at 1 this asks for the current resolution, full screen, at 60 Hz.
        Screen.SetResolution(Mathf.RoundToInt(Screen.currentResolution.width * CoefScreenResolution), Mathf.RoundToInt(Screen.currentResolution.height * CoefScreenResolution), true, 60);
        
        transform.position = new Vector3(0, 0, -100f);

        m_LastPosition = transform.position;
        m_DeltaPosition = Vector3.zero;
    }

    void ComputeBoundScreen()
    {
        if (Camera.main != null)
        {
            Vector3 inferiorLeftScreen = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
            // The bottom-left and top-right pixel corners give the world min and max x and y.
            Vector3 upperRightScreen = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, Camera.main.nearClipPlane));

            m_BoundScreenX.x = inferiorLeftScreen.x;
            m_BoundScreenX.y = upperRightScreen.x;
            m_BoundScreenY.x = inferiorLeftScreen.y;
            m_BoundScreenY.y = upperRightScreen.y;
        }
    }

    void Start()
    {
        CameraFade.Singleton.StartFade(Color.black, 0f);
    }

    public void Reset(GameMode gameMode)
    {
        Camera.main.orthographicSize = 10f;

        transform.position = new Vector3(0, 0, -100f);
        // Resetting the last position keeps the jump back to the start from appearing as movement
        // in DeltaPosition.
        m_LastPosition = transform.position;
        m_DeltaPosition = Vector3.zero;

        ComputeBoundScreen();
    }

    void LateUpdate()
    {
        m_DeltaPosition = transform.position - m_LastPosition;
        m_LastPosition = transform.position;

        ComputeBoundScreen();
    }
    
    void ChangeBackground(bool bImmediate)
    {
        Background.Instance().ChangeBackground(bImmediate);
    }
}
