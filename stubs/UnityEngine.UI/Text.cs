// Stand-in for Unity UI (uGUI) Text: text and font size kept as data; its layout comes from the
// engine stand-in's TextGenerator (nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public int fontSize = 14;

        TextGenerator m_TextGenerator = new TextGenerator();

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        // One canvas unit per pixel: the canvas is not scaled.
        public float pixelsPerUnit { get { return 1.0f; } }

        // The generator laid out with the current text, as Unity's is after the text is drawn.
        public TextGenerator cachedTextGenerator
        {
            get
            {
                m_TextGenerator.Populate(text, GetGenerationSettings(rectTransform.rect.size));
                return m_TextGenerator;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize, generationExtents = extents };
        }
    }
}
