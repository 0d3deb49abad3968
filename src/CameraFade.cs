using UnityEngine;

/// <summary>
/// Colour laid over the whole screen. StartFade moves it from its current colour to a target;
/// it runs on unscaled time, so fades go on whatever the time scale.
/// </summary>
public class CameraFade : MonoBehaviour
{
    private static CameraFade s_Instance = null;

    public static CameraFade Singleton
    {
        get
        {
            return s_Instance;
        }
    }

    private Color m_CurrentColor = new Color(0, 0, 0, 0);
    private Color m_StartColor = new Color(0, 0, 0, 0);
    private Color m_TargetColor = new Color(0, 0, 0, 0);
    private float m_Duration = 0f;
    private float m_Timer = 0f;

    /// <summary>
    /// What the screen shows over the scene: alpha 0 is clear, 1 fully covered.
    /// </summary>
    public Color CurrentColor
    {
        get
        {
            return m_CurrentColor;
        }
    }

    void Awake()
    {
        s_Instance = this;
        enabled = false;
    }

    public void StartFade(Color color, float duration)
    {
        m_StartColor = m_CurrentColor;
        m_TargetColor = color;
        m_Duration = duration;
        m_Timer = 0f;

        if (duration <= 0f)
        {
            m_CurrentColor = color;
            enabled = false;
        }
        else
        {
            enabled = true;
        }
    }

    void Update()
    {
        m_Timer += Time.unscaledDeltaTime;
        m_CurrentColor = Color.Lerp(m_StartColor, m_TargetColor, Mathf.Clamp01(m_Timer / m_Duration));

        if (m_Timer >= m_Duration)
        {
            enabled = false;
        }
    }
}
