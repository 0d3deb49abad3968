/*
 * Keeps one shared BlurBehind effect on while at least one UIBlur is enabled, counting enabled
 * instances in a static field.
 */
using UnityEngine;

public class UIBlur : MonoBehaviour
{
	static int s_NbBlurObjectsEnabled = 0;

	BlurBehind m_BlurBehindEffect = null;

	void Awake()
	{
		m_BlurBehindEffect = FindObjectOfType<BlurBehind>();

		if (m_BlurBehindEffect)
		{
			// Awake runs before this object's own OnEnable, so here the effect reflects only the
			// other instances.
			m_BlurBehindEffect.enabled = s_NbBlurObjectsEnabled != 0;
		}
	}

	void OnEnable()
	{
		++s_NbBlurObjectsEnabled;

		if (s_NbBlurObjectsEnabled == 1 && m_BlurBehindEffect)
		{
			m_BlurBehindEffect.enabled = true;
		}
	}

	void OnDisable()
	{
		if (s_NbBlurObjectsEnabled == 1 && m_BlurBehindEffect)
		{
			m_BlurBehindEffect.enabled = false;
		}

		// Clamping at zero keeps the shared count from going negative.
		s_NbBlurObjectsEnabled = Mathf.Max(0, --s_NbBlurObjectsEnabled);
	}
}
