using UnityEngine;

/// <summary>
/// Jitters the camera while time is left. StartShake is private, so only this class can start it.
/// </summary>
public class CameraShake : MonoBehaviour
{
    float m_TimeLeft = 0f;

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

            Vector3 pos = transform.position;
            // Offsets add to the current position each frame and are never undone.
            pos.x += Mathf.Sin(time * rumbleSpeed) * magnitudeRumble;
            pos.y += Mathf.Sin(time * rollSpeed) * magnitudeRoll +
                Mathf.Cos(time * swaySpeed) * magnitudeSway;
            transform.position = pos;
        }
    }
}
