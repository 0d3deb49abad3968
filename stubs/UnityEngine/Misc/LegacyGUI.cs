// Stand-in for the Unity engine: legacy GUI (GUIElement, GUIText, GUITexture, GUILayer, GUILayout). Plain .NET, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    // Screen rects, in pixels from the bottom-left, of an element whose transform position x,y is its viewport
    // position (0..1 of the screen):
    // - GUITexture: centred on that point, localScale.x/y times the screen size, grown/moved by pixelInset
    //   (x,y offset the corner, width/height add to the size);
    // - GUIText: its upper-left corner at that point + pixelOffset, (longest line * fontSize/2) wide,
    //   (lines * fontSize) high; fontSize 0 counts as 16.
    public abstract class GUIElement : Behaviour
    {
        internal abstract Rect ScreenRect();

        // Host only (not Unity): the centre of that rect, where HitTest finds this element.
        public Vector3 ScreenCenter { get { Rect r = ScreenRect(); return new Vector3(r.x + r.width * 0.5f, r.y + r.height * 0.5f, 0f); } }
    }

    public sealed class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Vector2 pixelOffset;

        internal override Rect ScreenRect()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = System.Math.Max(longest, l.Length);
            float size = fontSize > 0 ? fontSize : 16f, h = lines.Length * size;
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, longest * size * 0.5f, h);
        }
    }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        internal override Rect ScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w * 0.5f + pixelInset.x, p.y * Screen.height - h * 0.5f + pixelInset.y,
                            w + pixelInset.width, h + pixelInset.height);
        }
    }

    public sealed class GUILayer : Behaviour
    {
        // The enabled element on an active object whose screen rect holds the point; the one with the
        // highest transform z (drawn on top) wins. Null when none.
        public GUIElement HitTest(Vector3 screenPosition)
        {
            GUIElement best = null;
            foreach (GUIElement e in Object.FindObjectsOfType<GUIElement>())
            {
                if (!e.enabled) continue;
                Rect r = e.ScreenRect();
                if (screenPosition.x < r.x || screenPosition.x > r.x + r.width || screenPosition.y < r.y || screenPosition.y > r.y + r.height) continue;
                if (best == null || e.transform.position.z > best.transform.position.z) best = e;
            }
            return best;
        }
    }

    public static class GUILayout
    {
        static readonly List<string> s_Labels = new List<string>();

        // The labels drawn by OnGUI this frame (kept until the next frame's OnGUI starts).
        public static IReadOnlyList<string> ScreenLabels { get { return s_Labels; } }

        internal static void BeginFrame() { s_Labels.Clear(); }

        public static void Label(string text) { s_Labels.Add(text); }
    }
}
