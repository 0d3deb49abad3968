/*
 * Drives the in-world tutorial hints. Each frame it sorts the player's x position, ground contact
 * and input into a state. Each state change resizes the hint canvas, shows a localized message and
 * slows or restores Time.timeScale. Success starts a real-time message sequence that ends in the
 * timed run. LateUpdate keeps the hint pinned to the player's screen position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using TMPro;

public class UIWorldTuto : MonoBehaviour
{
	enum EState
	{
		None = 0,
		Start,
		GroundDown,
		Release,
		FlyDown,
		Success
	}

	ShuttlePlayerController m_PC;

	[SerializeField] TextMeshProUGUI m_NextToTargetText = null;
	[SerializeField] Canvas m_NextToTargetCanvas = null;
	RectTransform m_NextToTargetTransform = null;

	/// <summary>
	/// This starts as None, so an initial None state returns early and leaves the canvas as
	/// authored.
	/// </summary>
	EState m_State;

	// Use this for initialization
	void Start()
	{
		// Takes the first object tagged Player, and throws if there is none.
		m_PC = GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<ShuttlePlayerController>();
		m_NextToTargetTransform = m_NextToTargetCanvas.GetComponent<RectTransform>();
	}

	void OnDestroy()
	{
		StopAllCoroutines();
		// Restores normal speed, because the slowed hint states would otherwise outlive this
		// object.
		Time.timeScale = 1.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		// The checks run in order, so Release wins over GroundDown and FlyDown when several match.
		// An x between 215 and 218 forces Release whatever the input.
		if (m_PC.transform.position.x < 152)
		{
			SetState(EState.Start);
		}
		else if ((m_PC.Pawn.bOnGround &&
			(
			 (m_PC.Pawn.SlopeDirection.y < 0 && m_PC.Pawn.PercentSlope > 0.85f) ||
			 (m_PC.Pawn.SlopeDirection.y > 0)
			)
			&& Input.GetMouseButton(0)) ||
			(m_PC.transform.position.x >= 215 && m_PC.transform.position.x < 218f))
		{
			SetState(EState.Release);
		}
		else if (m_PC.Pawn.bOnGround && m_PC.Pawn.SlopeDirection.y < 0 && m_PC.Pawn.PercentSlope < 0.8F && !Input.GetMouseButton(0))
		{
			SetState(EState.GroundDown);
		}
		else if (!m_PC.Pawn.bOnGround && m_PC.transform.position.x > 300f && m_PC.transform.position.x < 390)
		{
			SetState(EState.FlyDown);
		}
		else if (m_PC.transform.position.x > 420f)
		{
			SetState(EState.Success);
		}
		else
		{
			SetState(EState.None);
		}
	}

	void SetState(EState state)
	{
		// Success is the last state: its hints run to the timed run once.
		if (m_State == state || m_State == EState.Success)
			return;

		m_State = state;
		// Each change first resets the panel height to 225. Start and Release enlarge it, and the
		// success sequence resizes it per message.
		m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 225.0f);

		switch (m_State)
		{
			case EState.None:
				{
					Time.timeScale = 1.0f;
					m_NextToTargetCanvas.enabled = false;
				}break;
			case EState.Start:
				{
					// This runs on each entry into Start, which happens whenever the player goes
					// back left of x 152 before Success.
					GMTuto.TutoCompleted();

					Time.timeScale = 1.0f;
					m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 500.0f);
					m_NextToTargetCanvas.enabled = true;
					m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/Welcome");					
				}
				break;
			case EState.Success:
				{
					Time.timeScale = 1.0f;
					m_NextToTargetCanvas.enabled = true;
					StartCoroutine(StartSuccess());
				}
				break;

			case EState.FlyDown:
				{
					Time.timeScale = 0.2f;
					m_NextToTargetCanvas.enabled = true;
					m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/TouchGroundAccelerate");
				}
				break;
			case EState.GroundDown:
				{
					Time.timeScale = 0.2f;
					m_NextToTargetCanvas.enabled = true;
					m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/TouchGroundAccelerate2");
				}
				break;
			case EState.Release:
				{
					Time.timeScale = 0.01f;
					m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 400.0f);
					m_NextToTargetCanvas.enabled = true;
					m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/ReleaseUp");
				}
				break;
			default:
				break;
		}
	}

	IEnumerator StartSuccess()
	{
		m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/WellDone");

		// Realtime waits ignore Time.timeScale. The sequence lasts 1+4+5+4+3 = 17 seconds before
		// the timed run starts.
		yield return new WaitForSecondsRealtime(1.0f);
		
		m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 300.0f);
		m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/GoodLanding");

		yield return new WaitForSecondsRealtime(4.0f);

		m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 400.0f);
		m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/Fever");

		yield return new WaitForSecondsRealtime(5.0f);
		
		m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 300.0f);
		m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/TimeOut");

		yield return new WaitForSecondsRealtime(4.0f);

		m_NextToTargetTransform.sizeDelta = new Vector2(1500.0f, 300.0f);
		m_NextToTargetText.text = LocalizationManager.GetTermTranslation("Tutorial/Congrats");

		yield return new WaitForSecondsRealtime(3.0f);

        GameModeManager.Singleton.GoToTimeRun();
    }

    void LateUpdate () 
	{
		// Runs after Update-driven movement, so the hint follows the player's current screen-pixel
		// position.
		transform.position = Camera.main.WorldToScreenPoint(m_PC.transform.position);
	}
}
