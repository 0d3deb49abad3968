using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The wolf's body, on a child of its controller: rides its slope and moves the controller's transform.
/// The AI controller moves itself and only reads the height above the slope and its direction.
/// </summary>
public class ShuttlePawn : MonoBehaviour
{
	public float m_Gravity = 90f;			// along the slope on the ground, down in the air
	public float m_GravityPressed = 900f;	// while the touch is held
	public float m_TakeOffFactor = 6f;		// leaves the ground where the slope falls away this many times faster than gravity
	public float m_Drag = 0.05f;			// part of the speed lost per second on the ground
	public float m_SpeedMin = 15f;
	public float m_SpeedStart = 15f;
	public float m_OverSpeedDecel = 10f;	// above SpeedMax (after a boost), speed per second lost until back to it
	public float m_SweepAngle = 45f;		// landing within this angle of the ground is clean
	public float m_MinAirTime = 0.3f;		// shorter hops land with no Up and no crash
	public float m_CrashSpeedFactor = 0.5f;

	private Transform m_Transform;
	private Transform m_TransformParent;
	private ShuttlePlayerController m_PlayerController;
	private Slope m_Slope;
	private bool m_bImmobilized;
	private float m_Height;
	private Vector2 m_SlopeDirection = new Vector2(1f, 0f);
	private float m_PercentSlope;
	private float m_BaseHeight;
	private bool m_bOnGround = true;
	private int m_KeypointIndexSlopeMin = 1;
	private Vector3 m_DeltaPosition = Vector3.zero;
	private Vector2 m_Velocity = Vector2.zero;
	private float m_Speed;
	private float m_AirTime;
	private bool m_bJustLanded;
	private int m_NbLevels;
	private int m_NbCoinPicked;
	private int m_NbBoostPicked;

	public Transform GetTransform()
	{
		return m_Transform;
	}

	public Transform GetTransformParent()
	{
		return m_TransformParent;
	}

	/// <summary>
	/// Setting it leaves the old slope and joins the new one; the player's pawn is put on its ground.
	/// </summary>
	public Slope Slope
	{
		get { return m_Slope; }
		set
		{
			if (m_Slope)
			{
				m_Slope.RemovePawn(this);
			}
			m_Slope = value;
			m_KeypointIndexSlopeMin = 1;
			if (m_Slope)
			{
				m_Slope.AddPawn(this);
				if (m_PlayerController == null)
				{
					float scale = m_Slope.ScaleAIWolf;
					m_TransformParent.localScale = new Vector3(scale, scale, 1f);
				}
				else
				{
					Vector3 pos = m_TransformParent.position;
					pos.y = SampleGround(pos.x);
					m_TransformParent.position = pos;
					m_Height = 0f;
					m_bOnGround = true;
					m_bJustLanded = true;
					m_Speed = m_SpeedStart;
					m_Velocity = m_SlopeDirection * m_Speed;
					SetOrientation(m_SlopeDirection);
				}
			}
		}
	}

	public bool bImmobilized
	{
		get { return m_bImmobilized; }
		set { m_bImmobilized = value; }
	}

	public float Height
	{
		get { return m_Height; }
	}

	public float BaseHeight
	{
		get { return m_BaseHeight; }
	}

	public Vector2 SlopeDirection
	{
		get { return m_SlopeDirection; }
	}

	public float PercentSlope
	{
		get { return m_PercentSlope; }
	}

	public bool bOnGround
	{
		get { return m_bOnGround; }
	}

	public int KeypointIndexSlopeMin
	{
		get { return m_KeypointIndexSlopeMin; }
	}

	public Vector3 DeltaPosition
	{
		get { return m_DeltaPosition; }
	}

	public int NbLevels
	{
		get { return m_NbLevels; }
	}

	public int NbCoinPicked
	{
		get { return m_NbCoinPicked; }
		set { m_NbCoinPicked = value; }
	}

	public int NbBoostPicked
	{
		get { return m_NbBoostPicked; }
		set { m_NbBoostPicked = value; }
	}

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
		m_TransformParent = m_Transform.parent;
		m_PlayerController = m_TransformParent.GetComponent<ShuttlePlayerController>();
	}

	void OnDisable()
	{
		// Nothing moves while disabled: the parallax and the AI wolf must not keep the last values.
		m_DeltaPosition = Vector3.zero;
		m_Height = 0f;
	}

	void OnDestroy()
	{
		if (m_Slope)
		{
			m_Slope.RemovePawn(this);
		}
	}

	public void OnLevelChange()
	{
		m_NbLevels++;
	}

	public void Boost(float fStrength)
	{
		if (m_bOnGround)
		{
			m_Speed += fStrength;
		}
		else
		{
			m_Velocity.x += fStrength;
		}
	}

	/// <summary>
	/// Tints the wolf like the slope it runs on.
	/// </summary>
	public void UpdatePawnsOnSlopeChange(Color color)
	{
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.color = color;
		}
	}

	/// <summary>
	/// World height of the slope at x; also samples the direction, base height and percent of the slope.
	/// </summary>
	float SampleGround(float x)
	{
		Vector3 slopePosition = m_Slope.transform.position;
		float localX = x - slopePosition.x;
		List<SlopeKeypoint> keypoints = m_Slope.Keypoints;
		// The slope may have started over (a background layer shown again).
		if (m_KeypointIndexSlopeMin >= keypoints.Count || keypoints[m_KeypointIndexSlopeMin - 1].position.x > localX)
		{
			m_KeypointIndexSlopeMin = 1;
		}
		float height = 0f;
		m_Slope.GetSlopeHeightDirectionBaseHeight(localX, ref m_KeypointIndexSlopeMin, ref height, ref m_SlopeDirection, ref m_BaseHeight, ref m_PercentSlope);
		m_BaseHeight += slopePosition.y;
		return height + slopePosition.y;
	}

	void SetOrientation(Vector2 direction)
	{
		m_Transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
	}

	void Update()
	{
		m_DeltaPosition = Vector3.zero;
		if (!m_Slope)
		{
			return;
		}

		Vector3 pos = m_TransformParent.position;
		if (m_PlayerController == null)
		{
			m_Height = pos.y - SampleGround(pos.x);
			return;
		}

		if (m_bImmobilized)
		{
			return;
		}

		float dt = Time.deltaTime;
		if (dt <= 0f)
		{
			return;
		}
		bool bPress = !m_PlayerController.bIgnoreInput && Game.Instance().bListenToPlayerInput && Input.GetMouseButton(0);
		float gravity = bPress ? m_GravityPressed : m_Gravity;
		Vector3 newPos = pos;

		if (m_bOnGround)
		{
			SampleGround(pos.x);
			float acceleration = -gravity * m_SlopeDirection.y - m_Drag * m_Speed;
			float speedMax = m_PlayerController.SpeedMax;
			if (m_Speed > speedMax)
			{
				m_Speed = Mathf.Max(speedMax, m_Speed + (Mathf.Min(acceleration, 0f) - m_OverSpeedDecel) * dt);
			}
			else
			{
				m_Speed = Mathf.Min(speedMax, m_Speed + acceleration * dt);
			}
			m_Speed = Mathf.Max(m_Speed, m_SpeedMin);

			newPos.x = pos.x + m_Speed * m_SlopeDirection.x * dt;
			float ground = SampleGround(newPos.x);
			float velocityY = (ground - pos.y) / dt;
			// Released, it leaves the ground where the slope falls away m_TakeOffFactor times faster than gravity pulls.
			if (!bPress && !m_bJustLanded && velocityY < m_Velocity.y - m_TakeOffFactor * m_Gravity * dt)
			{
				m_bOnGround = false;
				m_AirTime = 0f;
				m_Velocity.x = (newPos.x - pos.x) / dt;
				m_Velocity.y -= m_Gravity * dt;
				newPos.y = pos.y + m_Velocity.y * dt;
				m_Height = newPos.y - ground;
				SetOrientation(m_Velocity);
			}
			else
			{
				m_bJustLanded = false;
				newPos.y = ground;
				m_Velocity.x = (newPos.x - pos.x) / dt;
				m_Velocity.y = velocityY;
				m_Height = 0f;
				SetOrientation(m_SlopeDirection);
			}
		}
		else
		{
			m_AirTime += dt;
			m_Velocity.y -= gravity * dt;
			newPos.x = pos.x + m_Velocity.x * dt;
			newPos.y = pos.y + m_Velocity.y * dt;
			float ground = SampleGround(newPos.x);
			if (newPos.y <= ground)
			{
				newPos.y = ground;
				Land();
			}
			else
			{
				m_Height = newPos.y - ground;
				SetOrientation(m_Velocity);
			}
		}

		m_TransformParent.position = newPos;
		m_DeltaPosition = newPos - pos;
	}

	/// <summary>
	/// Within m_SweepAngle of a down-slope it is an Up (keeps its speed), beyond that angle a crash (loses
	/// speed); short hops and soft landings on the flat or uphill count as neither.
	/// </summary>
	void Land()
	{
		m_bOnGround = true;
		m_bJustLanded = true;
		m_Height = 0f;
		float speed = Mathf.Sqrt(m_Velocity.x * m_Velocity.x + m_Velocity.y * m_Velocity.y);
		m_Speed = m_Velocity.x * m_SlopeDirection.x + m_Velocity.y * m_SlopeDirection.y;
		float angle = Mathf.Abs(Mathf.Atan2(m_Velocity.y, m_Velocity.x) - Mathf.Atan2(m_SlopeDirection.y, m_SlopeDirection.x)) * Mathf.Rad2Deg;
		if (m_AirTime >= m_MinAirTime)
		{
			if (angle > m_SweepAngle)
			{
				m_Speed *= m_CrashSpeedFactor;
				m_TransformParent.gameObject.BroadcastMessage("OnCrash", this);
			}
			else if (m_SlopeDirection.y < 0f)
			{
				m_Speed = Mathf.Min(speed, m_PlayerController.SpeedMax);
				m_TransformParent.gameObject.BroadcastMessage("OnSweep", this);
			}
		}
		m_Speed = Mathf.Max(m_Speed, m_SpeedMin);
		m_Velocity = m_SlopeDirection * m_Speed;
		SetOrientation(m_SlopeDirection);
	}
}
