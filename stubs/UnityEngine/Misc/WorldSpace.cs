// Stand-in for the Unity engine: local-to-world maths shared by renderers and 2D colliders. Plain .NET, draws nothing.
namespace UnityEngine
{
    internal static class WorldSpace
    {
        // Same as Transform.TransformPoint: scale, rotate and offset by each transform up to the root.
        internal static Vector3 Point(Transform t, Vector3 p)
        {
            for (; t != null; t = t.parent)
            {
                Vector3 s = t.localScale;
                p = t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
            }
            return p;
        }

        // World axis-aligned box around the local box [min, max] (its 8 corners).
        internal static Bounds Box(Transform t, Vector3 min, Vector3 max)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = new Vector3(-float.MaxValue, -float.MaxValue, -float.MaxValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = Point(t, new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
                lo = new Vector3(System.Math.Min(lo.x, c.x), System.Math.Min(lo.y, c.y), System.Math.Min(lo.z, c.z));
                hi = new Vector3(System.Math.Max(hi.x, c.x), System.Math.Max(hi.y, c.y), System.Math.Max(hi.z, c.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // Local min/max of a set of points (all zero when there are none).
        internal static void MinMax(Vector3[] points, out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            for (int i = 0; i < (points == null ? 0 : points.Length); i++)
            {
                Vector3 p = points[i];
                min = i == 0 ? p : new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = i == 0 ? p : new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }
    }
}
