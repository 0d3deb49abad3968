/*
 * Overrides ShuttleController's Update so an AI shuttle moves right at m_Speed units per second
 * and is destroyed once it is more than 150 units left of the screen's left bound. Its pawn is
 * enabled, tilted toward the slope and time-stamped as on screen only while it is within 3 units
 * of either screen bound.
 */
using UnityEngine;

public class ShuttleAIController : ShuttleController 
{
    public float m_Speed = 7.0f;

    protected override void Update()
    {
        float BoundMinX = GameCamera.Singleton.BoundScreenMinX;
        float BoundMaxX = GameCamera.Singleton.BoundScreenMaxX;
        
        if (GetTransform().position.x + 150.0f < BoundMinX)
        {
            Destroy(gameObject);
        }

        if (!Pawn.bImmobilized)
        {
            Vector3 pos = GetTransform().position;
            pos.x += Time.deltaTime * m_Speed;
            pos.y -= Pawn.Height;

            GetTransform().position = pos;
        }

        bool bIsOnScreen = ((BoundMinX - 3.0f) < GetTransform().position.x) && ((BoundMaxX + 3.0f) > GetTransform().position.x);

        if (bIsOnScreen)
        {
            OnSetOrientation();
            Game.Instance().TimeLastOnScreenAI = Time.time;
            Pawn.enabled = true;
        }
        else
        {
            Pawn.enabled = false;
        }
    }

    void OnSetOrientation()
    {
        float slopeAngle = Mathf.Atan2(Pawn.SlopeDirection.y, Pawn.SlopeDirection.x) * Mathf.Rad2Deg;

        float currentAngle = Pawn.GetTransform().localEulerAngles.z;

        // Lerping halfway each frame eases the tilt toward the slope angle, and LerpAngle takes
        // the short way around 360 degrees.
        Pawn.GetTransform().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.LerpAngle(currentAngle, slopeAngle, 0.5f)));   
    }
}
