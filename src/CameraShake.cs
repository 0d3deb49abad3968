using UnityEngine;

/// <summary>
/// Jitters the camera while time is left. Started by the StartShake message (fever, crash).
/// </summary>
public class CameraShake : MonoBehaviour
{
    float m_TimeLeft = 0f;
    Vector3 m_Offset = Vector3.zero;

    private void StartShake(float time)
    {
        m_TimeLeft = time;
    }

    void Update()
    {
        if (m_TimeLeft > 0)
        {
            m_TimeLeft -= Time.deltaTime;

            // The slightly different speeds keep the three waves out of phase.
            float rumbleSpeed = 50f;
            float rollSpeed = 49f;
            float swaySpeed = 48f;
            float magnitudeRumble = 0.05f;
            float magnitudeRoll = 0.05f;
            float magnitudeSway = 0.05f;

            float time = Time.time;

            Vector3 pos = transform.position - m_Offset;
            // Each frame's offset replaces the last one, and the shake's last frame puts the camera back.
            m_Offset.x = Mathf.Sin(time * rumbleSpeed) * magnitudeRumble;
            m_Offset.y = Mathf.Sin(time * rollSpeed) * magnitudeRoll +
                Mathf.Cos(time * swaySpeed) * magnitudeSway;
            if (m_TimeLeft <= 0)
                m_Offset = Vector3.zero;
            transform.position = pos + m_Offset;
        }
    }
}
