/*
 * Coordinates the show and hide animations of every UITransition under this object by state name.
 * UpdateTransition cancels pending work and starts two coroutines. After its own realtime delay,
 * one hides active transitions not listed for the state, and the other shows inactive ones that
 * are listed. Those whose conditions fail are queued, and Update retries them each frame until
 * they can show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UITransitionManager : MonoBehaviour 
{
	UITransition[] m_Transitions;
	List<UITransition> m_TransitionsThatNeedShowing = new List<UITransition>();
	Coroutine m_HideTransitions, m_ShowTransitions;

	protected virtual void Awake()
	{
		// Includes inactive children, because hidden transitions sit on inactive objects.
		m_Transitions = GetComponentsInChildren<UITransition>(true);
	}

	public void UpdateTransition(string state, float durationShow, float delayBeforeShow, float durationHide, float delayBeforeHide)
	{
        // Drops the previous state's queue, so a transition still waiting on a condition does not
        // appear in the new state.
        m_TransitionsThatNeedShowing.Clear();
		// A new state replaces the last one's transitions still waiting for their delay.
		StopCoroutine(m_HideTransitions);
		StopCoroutine(m_ShowTransitions);

		m_HideTransitions = StartCoroutine(HideTransitions(state, durationHide, delayBeforeHide));
		m_ShowTransitions = StartCoroutine(ShowTransitions(state, durationShow, delayBeforeShow));
	}

	IEnumerator ShowTransitions(string state, float duration, float delay)
	{
		// Realtime waiting keeps delays running regardless of time scale.
		yield return new WaitForSecondsRealtime(delay);

		foreach( var transition in m_Transitions)
		{
			// Skips transitions whose objects have been destroyed since Awake.
			if (transition)
			{ 
				if (transition.bAllowAutoTransition && !transition.gameObject.activeSelf && transition.IsVisibleInState(state))
				{
					transition.Duration = duration;
					if( transition.CanShow())
					{ 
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
		// The index advances only when nothing is removed, so removal never skips the next entry.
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
