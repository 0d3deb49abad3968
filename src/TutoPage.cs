/*
 * Fades a GUITexture's alpha over half a second with SmoothStep. StartFadeTo queues a texture: the
 * current page fades out, then the queued one fades in. When a fade ends with nothing queued, a
 * page that has faded to zero destroys its parent object. Awake records the authored alpha as the
 * fade-in target and keeps everything hidden until a fade starts.
 */
using UnityEngine;

public class TutoPage : MonoBehaviour {
	
	public GUITexture m_GUITutoTexture = null;
	float m_OriginalAlpha = 1.0f;
	
	Texture m_TutoTexture;
	float m_DestAlpha = 1.0f;
	float m_Duration = 0.5f;

	float m_StartAlpha;
	float m_StartTime;

	void Awake()
	{
		enabled = false;
		m_GUITutoTexture.enabled = false;

		Color color = m_GUITutoTexture.color;
		m_OriginalAlpha = color.a;
		color.a = 0.0f;
		m_GUITutoTexture.color = color;
	}


	void Update()
	{
	    Color color = m_GUITutoTexture.color;
	    
	    // Interpolate the alpha value between the start and dest values based on time elapsed
	    float elapsed = (Time.time - m_StartTime) / m_Duration;
	    // elapsed runs from 0 to 1 over m_Duration. For example, 0.25 s into a 0.5 s fade gives
	    // 0.5, which puts alpha midway between start and destination.
	    color.a = Mathf.SmoothStep(m_StartAlpha, m_DestAlpha, elapsed);

	    if (elapsed >= 1.0f) {
	        color.a = m_DestAlpha;
			if(m_TutoTexture != null)
			{
				if(color.a <= 0.1f)
				{
					StartFadeIn(m_TutoTexture);
					// Clearing the queue here means the end of the fade-in takes the other branch
					// and simply stops updating.
					m_TutoTexture = null;
				}
				else 	
				{
					StartFadeOut();
				}
			}
			else 
			{
				if(color.a <= 0.1f)
					Destroy(this.transform.parent.gameObject);
				enabled = false;
			}
	    }
	    m_GUITutoTexture.color = color;
	}

	public void StartFadeIn(Texture texture) {
	    m_StartTime = Time.time;
	    m_StartAlpha = 0.0f;
	    m_DestAlpha = m_OriginalAlpha;
		
		Color color = m_GUITutoTexture.color;
		color.a = 0.0f;
		m_GUITutoTexture.color = color;

		m_GUITutoTexture.texture = texture;
		m_GUITutoTexture.enabled = true;

	    enabled = true;
	}

	public void StartFadeOut() {
	    m_StartTime = Time.time;
	    m_StartAlpha = m_GUITutoTexture.color.a;
	    m_DestAlpha = 0.0f;
	    enabled = true;
	}

	public void StartFadeTo(Texture texture) {
		m_TutoTexture = texture;
		if(!enabled)
			StartFadeOut();
	}
}
