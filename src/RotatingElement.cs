/*
 * Turns an element about its local X axis between 0 degrees when shown and 90 degrees when hidden,
 * either instantly or eased over one second. Show and Hide record the direction and start time,
 * and Update drives the easing until the second has passed. The two pause values are exposed but
 * not read here.
 */
using UnityEngine;

public class RotatingElement : MonoBehaviour {

	public float PauseBeforeNextOnHiding                { get { return m_PauseBeforeNextOnHiding; } }
	public float PauseBeforeNextOnShowing               { get { return m_PauseBeforeNextOnShowing; } }

	public float m_PauseBeforeNextOnHiding = 0.025f;
	public float m_PauseBeforeNextOnShowing = 0.025f;

	bool m_bShowing = true;
	bool m_bAnimating = false;
	float m_StartTime;


	// Update is called once per frame
	void Update ()
	{
		if ( m_bAnimating )
		{
			float kAnimDuration = 1.0f;

			// Animate the element
			float t = ( Time.time - m_StartTime ) / kAnimDuration;
			float fRotation = 0;

			if ( m_bShowing )
			{
				// Showing eases the fraction from 1 to 0, so the angle goes from 90 to 0 degrees.
				// At t = 0.5, SmoothStep gives 0.5, which is 45 degrees.
				fRotation = Mathf.SmoothStep( 1.0f, 0.0f, t );
			}
			else
			{
				fRotation = Mathf.SmoothStep( 0.0f, 1.0f, t );
			}

			fRotation = Mathf.Clamp01( fRotation );

			// The animation stops once its second is over.
			if ( t >= 1.0f )
			{
				// The last frame still applies the end angle below before the animation stops.
				m_bAnimating = false;
			}

			Quaternion rRotation = Quaternion.Euler( new Vector3( Mathf.Lerp( 0.0f, 90.0f, fRotation ), 0.0f, 0.0f ) );
			transform.localRotation = rRotation;
		}
	}

	public void Show( bool bImmediate )
	{
		m_bShowing = true;
		m_bAnimating = true;
		m_StartTime = Time.time;

		if ( bImmediate )
		{
			Quaternion rRotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, 0.0f ) );
			transform.localRotation = rRotation;
			m_bAnimating = false;
		}
	}

	public void Hide( bool bImmediate )
	{
		m_bShowing = false;
		m_bAnimating = true;
		m_StartTime = Time.time;

		if ( bImmediate )
		{
			Quaternion rRotation = Quaternion.Euler( new Vector3( 90.0f, 0.0f, 0.0f ) );
			transform.localRotation = rRotation;
			m_bAnimating = false;
		}
	}

}
