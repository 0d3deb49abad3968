// Stand-in for the Unity engine: TextGenerator / TextGenerationSettings (plain width estimate). Plain .NET, draws nothing.
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
        public Vector2 generationExtents;
    }

    public class TextGenerator
    {
        // Extents of the last populated text: (longest line * fontSize/2) wide, (lines * fontSize) high.
        public Rect rectExtents { get; private set; }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int longest = 0;
            foreach (string l in (str ?? "").Split('\n')) longest = System.Math.Max(longest, l.Length);
            return longest * settings.fontSize * 0.5f;
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            int lines = (str ?? "").Split('\n').Length;
            rectExtents = new Rect(0f, 0f, GetPreferredWidth(str, settings), lines * settings.fontSize);
            return true;
        }
    }
}
