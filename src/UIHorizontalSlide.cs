/*
 * Slides the object in from 1000 world units right of its Awake position on Show. Hide slides it
 * back out and then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHorizontalSlide : UITransition
{
    RectTransform m_RectTransform = null;
    Vector3 m_InitialPosition;

	protected override void Awake()
	{
		base.Awake();

        m_RectTransform = GetComponent<RectTransform>();
        m_InitialPosition = m_RectTransform.position;
	}
	
	public override void Show()
	{
		gameObject.SetActive(true);
        OnPosUpdate(0.0f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "easeType", "easeInQuad", "time", Duration, "ignoretimescale", true, "onupdate", "OnPosUpdate"));
	}

	public override void Hide()
	{
		OnPosUpdate(1.0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "easeType", "easeInQuad", "time", Duration, "ignoretimescale", true, "onupdate", "OnPosUpdate", "oncomplete", "OnHidden"));
	}
	
	void OnHidden()
	{
		gameObject.SetActive(false);
	}
	
	void OnPosUpdate(float alpha)
	{
        // Here 0 is the offset start and 1 is the resting position. For example, 0.5 puts the
        // object 500 units right of its resting point.
        m_RectTransform.position = Vector3.Lerp(m_InitialPosition + Vector3.right * 1000.0f, m_InitialPosition, alpha);
    }
}
