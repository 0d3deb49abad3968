/*
 * Tints an image with the main slope's primary color for the player's current level count and
 * keeps the image's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetColorFromGameplay : MonoBehaviour
{
	[SerializeField] Image m_Image = null;

	void OnEnable()
	{
		SetColor();
	}

	void Update()
	{
		SetColor();
	}

	void SetColor()
	{
		if (Slope.InstanceMainSlope() == null || ShuttlePlayerController.Instance() == null)
			return;
		
		Color newColor = Slope.InstanceMainSlope().GetPrimaryColor(ShuttlePlayerController.Instance().Pawn.NbLevels);

		if (m_Image)
        {
            Color color = newColor;
            color.a = m_Image.color.a;
            m_Image.color = color;
        }

		// The component disables itself only after the slope and player both exist, so Update
		// keeps retrying until then.
		this.enabled = false;
	}
}
