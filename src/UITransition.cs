/*
 * Base for UI elements that appear only in named states. Each element lists its states and, in
 * Awake, gathers condition components from chosen objects. CanShow passes only when every gathered
 * condition agrees. Show and Hide are empty hooks for subclasses to animate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public interface IUITransitionCondition
{
	bool UITransitionCanShow();
}

public class UITransition : MonoBehaviour 
{
	float m_Duration;
	public float Duration
	{
		set { m_Duration = value; }
		get { return m_Duration; }
	}

	[SerializeField]
	List<string> m_Transitions = new List<string>();

	[SerializeField]
	bool m_bAllowAutoTransition = true;
	public bool bAllowAutoTransition {  get { return m_bAllowAutoTransition; } }

	[SerializeField]
	List<GameObject> m_GOToConsidereForConditional = new List<GameObject>();

    List<IUITransitionCondition> m_Conditions = new List<IUITransitionCondition>() ;

    public bool IsVisibleInState(string state)
	{
		return m_Transitions.Contains(state);
	}

    protected virtual void Awake()
    {
		foreach( var go in m_GOToConsidereForConditional)
		{
			// One object can contribute several conditions, one for each component that implements
			// the interface.
			var comps = go.GetComponents<MonoBehaviour>();
			foreach( var comp in comps)
			{
				IUITransitionCondition condition = comp as IUITransitionCondition;
				if( condition != null)
				{
					m_Conditions.Add(condition);
				}
			}
		}
    }

	public virtual void Show()
	{
	}

	public virtual void Hide()
	{
	}

	public bool CanShow()
	{

		// With no conditions gathered, the loop never runs and CanShow returns true.
		if (m_Conditions != null)
		{
			foreach (var condition in m_Conditions)
			{
				if (!condition.UITransitionCanShow())
				{
					return false;
				}
			}
		}

		return true;
		
	}
}
