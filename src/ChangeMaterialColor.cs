/*
 * Sets a material's colour at once or eases it over one second with SmoothStep, optionally copying
 * each step to the main camera's background colour.
 */
using UnityEngine;

public class ChangeMaterialColor : MonoBehaviour 
{
	public Material												m_Material;

	public bool													m_bCamera;

	bool														m_bAnimating = false;

	float														m_StartTime;
	Color														m_StartColor = Color.white;
	Color														m_DestColor = Color.white;

	public void StartChange(Color color, bool bInstant)
    {
		if (bInstant)
			m_Material.color = color;
		else
		{
			m_DestColor = color;
			// Starting from the current colour lets a new fade pick up partway through an earlier
			// one.
			m_StartColor = m_Material.color;
			
			m_bAnimating = true;
			m_StartTime = Time.time;
		}
		
		if (m_bCamera)
			Camera.main.backgroundColor = m_Material.color;
    }

    // Update is called once per frame
    void Update()
    {
		if (m_bAnimating)
        {
			float animationTime = 1.0f;
			
			// At 0.25 s in, perc is 0.25 and the SmoothStep coefficient is 0.15625; from 1 s on
			// the coefficient is 1 and the fade stops.
			float perc = (Time.time - m_StartTime) / animationTime;
            float coef = Mathf.SmoothStep(0, 1, perc);

            coef = Mathf.Clamp01(coef);
            if (coef == 1)
                m_bAnimating = false;

            m_Material.color = Color.Lerp(m_StartColor, m_DestColor, coef);

			if (m_bCamera)
				Camera.main.backgroundColor = m_Material.color;
        }
    }
}
