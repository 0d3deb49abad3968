/*
 * Sets the label text and hides the image. Each frame it then measures the text's preferred width
 * and shifts the label horizontally by its generated extents divided by pixels per unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievement : MonoBehaviour
{
	[SerializeField] Text m_Text = null;
	[SerializeField] Image m_Image = null;

	void Start()
	{
		Center("Hello world, my name is bob!");
	}

	void Center(string text)
	{
		m_Text.text = text;
		m_Image.enabled = false;
	}

	void Update()
	{
		TextGenerationSettings settings = m_Text.GetGenerationSettings(m_Text.rectTransform.rect.size);
		float width = new TextGenerator().GetPreferredWidth(m_Text.text, settings);

		Debug.Log(width);

		m_Text.rectTransform.localPosition = new Vector3(m_Text.cachedTextGenerator.rectExtents.width / m_Text.pixelsPerUnit, 0, 0);
	}
}
