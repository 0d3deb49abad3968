using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UITransitionManager : MonoBehaviour 
{
	UITransition[] m_Transitions;
	List<UITransition> m_TransitionsThatNeedShowing = new List<UITransition>();

	protected virtual void Awake()
	{
		m_Transitions = GetComponentsInChildren<UITransition>(true);
	}

	public void UpdateTransition(string state, float durationShow, float delayBeforeShow, float durationHide, float delayBeforeHide)
	{
        m_TransitionsThatNeedShowing.Clear();

		StartCoroutine(HideTransitions(state, durationHide, delayBeforeHide));
		StartCoroutine(ShowTransitions(state, durationShow, delayBeforeShow));
	}

	IEnumerator ShowTransitions(string state, float duration, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);

		foreach( var transition in m_Transitions)
		{
			if (transition)
			{ 
				if (transition.bAllowAutoTransition && !transition.gameObject.activeSelf && transition.IsVisibleInState(state))
				{
					if( transition.CanShow())
					{ 
						transition.Duration = duration;
						transition.Show();
					}
					else
					{ 
						m_TransitionsThatNeedShowing.Add(transition);
					}
				}
			}
		}
	}

	IEnumerator HideTransitions(string state, float duration, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);

		foreach( var transition in m_Transitions)
		{
			if (transition)
			{ 
				if (transition.bAllowAutoTransition && transition.gameObject.activeSelf && !transition.IsVisibleInState(state))
				{
					transition.Duration = duration;
					transition.Hide();
				}
			}
		}
	}

	protected virtual void Update()
	{
		int i = 0;
		while( i < m_TransitionsThatNeedShowing.Count)
		{
			if( m_TransitionsThatNeedShowing[i].CanShow())
			{ 
				m_TransitionsThatNeedShowing[i].Show();
				m_TransitionsThatNeedShowing.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}
		

}
