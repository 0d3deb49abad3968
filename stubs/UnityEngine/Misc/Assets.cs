// Stand-in for the Unity engine: Mesh, Material, Shader, Texture, Texture2D, Sprite (data only). Plain .NET, draws nothing.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        /// <summary>
        /// Plain fields, so these arrays are shared with callers, unlike Unity, whose getters
        /// return copies; assigning triangles also does not update bounds here, as it does in
        /// Unity.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        internal Vector3 m_Min, m_Max;

        public Bounds bounds { get { return new Bounds((m_Min + m_Max) * 0.5f, m_Max - m_Min); } }

        public void Clear()
        {
            vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
        }

        public void MarkDynamic() { }

        public void RecalculateBounds() { WorldSpace.MinMax(vertices, out m_Min, out m_Max); }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader, never null, unlike Unity's Find for an unknown name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public sealed class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        internal Vector3 m_Min, m_Max;

        // Local box in world units: the rect's size over pixelsPerUnit, placed so the pivot (0..1 of the rect) is at 0.
        public Bounds bounds { get { return new Bounds((m_Min + m_Max) * 0.5f, m_Max - m_Min); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
            s.m_Min = new Vector3(-pivot.x * rect.width / pixelsPerUnit, -pivot.y * rect.height / pixelsPerUnit, 0f);
            s.m_Max = new Vector3((1f - pivot.x) * rect.width / pixelsPerUnit, (1f - pivot.y) * rect.height / pixelsPerUnit, 0f);
            return s;
        }
    }
}
