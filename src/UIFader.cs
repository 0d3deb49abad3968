/*
 * Fades every child Image and TextMeshPro text together by driving one alpha with iTween. Show
 * takes it from 0 to 1, and Hide takes it back to 0 and then deactivates the object. Awake stores
 * each element's authored alpha by instance ID, including inactive children. OnAlphaUpdate caps
 * the animated value at that stored alpha, so no element becomes more opaque than designed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;


public class UIFader : UITransition
{
	[SerializeField] bool m_bHideBeforeStart = false;
	Image[] m_Images;
	TextMeshProUGUI[] m_Texts;

	Dictionary<int, float> m_LookupAlpha = new Dictionary<int, float>();
	
	protected override void Awake()
	{
		base.Awake();

		m_Images = GetComponentsInChildren<Image>(true);
		m_Texts = GetComponentsInChildren<TextMeshProUGUI>(true);
		
		foreach (Image image in m_Images)
			m_LookupAlpha.Add(image.GetInstanceID(), image.color.a);

		foreach (TextMeshProUGUI text in m_Texts)
			m_LookupAlpha.Add(text.GetInstanceID(), text.color.a);

		if (m_bHideBeforeStart)
		{
			gameObject.SetActive(false);
		}
	}
	
	public override void Show()
	{
		gameObject.SetActive(true);
		OnAlphaUpdate(0.0f);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "ignoretimescale", true, "easeType", "easeInQuad", "time", Duration, "onupdate", "OnAlphaUpdate"));
	}

	public override void Hide()
	{
		OnAlphaUpdate(1.0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "easeType", "easeInQuad", "time", Duration, "ignoretimescale", true, "onupdate", "OnAlphaUpdate", "oncomplete", "OnHidden"));
	}

	void OnHidden()
	{
		gameObject.SetActive(false);
	}
	
	void OnAlphaUpdate(float alpha)
	{
		foreach(Image image in m_Images)
		{
			Color newColor = image.color;
			// For example, an image authored at 0.5 tracks the animation up to 0.5 and then stays
			// at 0.5 while the value climbs to 1.
			newColor.a = Mathf.Min(alpha, m_LookupAlpha[image.GetInstanceID()]);
			image.color = newColor;
		}

		foreach (TextMeshProUGUI text in m_Texts)
		{
			Color newColor = text.color;
			newColor.a = Mathf.Min(alpha, m_LookupAlpha[text.GetInstanceID()]);
			text.color = newColor;
		}
	}
}
