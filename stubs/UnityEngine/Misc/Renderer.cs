// Stand-in for the Unity engine: Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Canvas (data only). Plain .NET, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        // World axis-aligned box of what is drawn: the local box of the sprite/mesh through the transform,
        // or an empty box at the position when there is nothing to draw.
        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                if (!LocalBox(out min, out max)) return new Bounds(transform.position, Vector3.zero);
                return WorldSpace.Box(transform, min, max);
            }
        }

        internal virtual bool LocalBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            if (sprite == null) return false;
            min = sprite.m_Min; max = sprite.m_Max;
            return true;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            MeshFilter f = GetComponent<MeshFilter>();
            if (f == null || f.sharedMesh == null) return false;
            min = f.sharedMesh.m_Min; max = f.sharedMesh.m_Max;
            return true;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class Canvas : Behaviour
    {
    }
}
