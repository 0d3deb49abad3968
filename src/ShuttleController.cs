/*
 * Tracks why the shuttle is paused and keeps the child pawn immobilized while any pause reason is
 * held. It also forwards boosts and level changes to that pawn. Awake caches the transform and the
 * ShuttlePawn found among the children, so Pause, Unpause, RequestBoost and OnLevelChange need
 * that child to exist. The empty virtual methods are hooks for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuttleController : MonoBehaviour
{
	private Transform m_Transform;
	private bool m_bIgnoreInput;
	/// <summary>
	/// Holds each reason at most once, because Pause ignores duplicates.
	/// </summary>
	private List<EControllerPauseReason> m_PauseReasons = new List<EControllerPauseReason>();
	private ShuttlePawn m_Pawn;

	public Transform GetTransform()
	{
		return m_Transform;
	}
	
	public bool IsPausedBecause( EControllerPauseReason eReason )
	{
		return m_PauseReasons.Contains(eReason);
	}
	
	public bool IsPausedOnlyBecause( EControllerPauseReason eReason )
	{
		// True only when the given reason is the sole one held.
		return ( m_PauseReasons.Count == 1 && m_PauseReasons.Contains(eReason) );
	}
	
	public bool bIgnoreInput
	{
		get {return m_bIgnoreInput; }
		set {m_bIgnoreInput = value;}
	}
	
	public ShuttlePawn Pawn
	{
		get{return m_Pawn;}
	}

	/// <summary>
	/// Setup.
	/// </summary>
	protected virtual void Awake()
	{
		m_Transform = GetComponent<Transform>();
		m_Pawn = GetComponentInChildren<ShuttlePawn>();
	}

	/// <summary>
	/// Initialize.
	/// </summary>
	protected virtual void Start()
	{
		// Clears the global game pause flag when this controller starts.
		Game.Instance().bGamePaused = false;
	}

	protected virtual void Update()
	{

	}

	public virtual void OnHowlingDone()
	{

	}

	public virtual bool Pause( EControllerPauseReason reason )
	{
		if( m_PauseReasons.Contains( reason ) == false )
		{
			m_PauseReasons.Add(reason);
			// Returns true only on the change from unpaused to paused: Pause(A) returns true, then
			// Pause(B) returns false.
			if( m_PauseReasons.Count == 1 )
			{
				Pawn.bImmobilized = true;
				return true;
			}
		}
		return false;
	}
	
	public virtual bool Unpause( EControllerPauseReason reason )
	{
		if(m_PauseReasons.Contains(reason) == true)
		{
			m_PauseReasons.Remove(reason);
			// Continuing the example, Unpause(A) returns false, and Unpause(B) returns true and
			// frees the pawn.
			if( m_PauseReasons.Count == 0 )
			{
				Pawn.bImmobilized = false;
				return true;
			}
		}
		return false;
	}
	
	public virtual void StartGameplay()
	{

	}

	protected virtual void OnDestroy()
	{

	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{

	}

	public virtual void OnLevelChange()
	{
		Pawn.OnLevelChange();
	}

	public virtual void RequestBoost( float fStrength )
	{
		Pawn.Boost(fStrength);
	}
	
	protected virtual void OnCrash( ShuttlePawn pawn )
	{

	}

	protected virtual void OnSweep( ShuttlePawn pawn )
	{

	}

	protected virtual void OnFeverStart( ShuttlePawn pawn )
	{

	}

	protected virtual void OnFeverStop()
	{

	}
}
