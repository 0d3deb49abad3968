/*
 * Slides a panel horizontally off screen and back by moving its anchors. Awake records the shown
 * anchors and computes hidden anchors past the left or right edge. Show and Hide tween a 0 to 1
 * value through iTween, and each step calls OnAlphaUpdate, which interpolates between the hidden
 * and shown anchors. Hide deactivates the object when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISliderHorizontal: UITransition 
{
	public enum ESlideType
	{
		LeftToRight,
		RightToLeft
	}

	[SerializeField]
	private ESlideType m_eSLideType = ESlideType.LeftToRight;

	private RectTransform m_RectTransform;
	private Vector2 m_OriginalAnchorMin;
	private Vector2 m_OriginalAnchorMax;

	private Vector2 m_AnchorMinHidden;
	private Vector2 m_AnchorMaxHidden;

	protected override void Awake()
	{
		base.Awake();

		m_RectTransform = GetComponent<RectTransform>();

		m_OriginalAnchorMin = m_RectTransform.anchorMin;
		m_OriginalAnchorMax = m_RectTransform.anchorMax;

		if (m_eSLideType == ESlideType.LeftToRight)
		{
			// Shifts left by the right anchor, so the right edge lands at 0: anchors 0.2–0.6
			// become −0.4–0.0.
			m_AnchorMinHidden = m_OriginalAnchorMin - new Vector2(m_OriginalAnchorMax.x, 0.0f);
			m_AnchorMaxHidden = m_OriginalAnchorMax - new Vector2(m_OriginalAnchorMax.x, 0.0f);
		}
		else if (m_eSLideType == ESlideType.RightToLeft)
		{
			// Shifts right so the left edge lands at 1: anchors 0.2–0.6 become 1.0–1.4.
			m_AnchorMinHidden = m_OriginalAnchorMin + new Vector2(1.0f-m_OriginalAnchorMin.x, 0.0f);
			m_AnchorMaxHidden = m_OriginalAnchorMax + new Vector2(1.0f-m_OriginalAnchorMin.x, 0.0f);                       
		}

		// Starts inactive because the manager only shows transitions whose objects are inactive.
		if (bAllowAutoTransition)
		{
			gameObject.SetActive(false);
		}
	}



	public override void Show()
	{
		// Snaps to the hidden position before activating, so the panel does not appear at its
		// final spot for a frame.
		OnAlphaUpdate(0.0f);

		gameObject.SetActive(true);

		// ignoretimescale keeps the slide moving even when the game's time scale is changed.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, 
			"to", 1.0f, 
			"easeType", "easeInQuad",
			"time",Duration, 
			"ignoretimescale",true,
			"onupdate", "OnAlphaUpdate"));
	}

	public override void Hide()
	{
		OnAlphaUpdate(1.0f);

		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, 
			"to", 0.0f, 
			"easeType", "easeInQuad",
			"time",Duration, 
			"ignoretimescale",true,
			"onupdate", "OnAlphaUpdate",
			"oncomplete", "OnHidden"));
	}
	private void OnHidden()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Despite the name, alpha is the slide fraction: 0 is fully hidden and 1 is the original
	/// anchors.
	/// </summary>
	private void OnAlphaUpdate(float alpha)
	{
		m_RectTransform.anchorMin = Vector2.Lerp(m_AnchorMinHidden, m_OriginalAnchorMin, alpha);
		m_RectTransform.anchorMax = Vector2.Lerp(m_AnchorMaxHidden, m_OriginalAnchorMax, alpha);
	}

}
