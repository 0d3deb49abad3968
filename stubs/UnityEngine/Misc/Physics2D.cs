// Stand-in for the Unity engine: 2D trigger colliders and the trigger-contact step. Plain .NET, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // World axis-aligned box of the shape through the transform (position, rotation, scale of every parent).
        public Bounds bounds
        {
            get
            {
                Vector2 min, max;
                LocalBox(out min, out max);
                return WorldSpace.Box(transform, new Vector3(min.x + offset.x, min.y + offset.y, 0f), new Vector3(max.x + offset.x, max.y + offset.y, 0f));
            }
        }

        internal abstract void LocalBox(out Vector2 min, out Vector2 max);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(-size.x * 0.5f, -size.y * 0.5f);
            max = new Vector2(size.x * 0.5f, size.y * 0.5f);
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 p = points[i];
                min = i == 0 ? p : new Vector2(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y));
                max = i == 0 ? p : new Vector2(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y));
            }
        }
    }

    // Each frame: enabled colliders on active objects whose world boxes overlap, at least one a trigger,
    // send OnTriggerEnter2D(other) to both objects once per contact; a contact that ends may begin again.
    internal static class Physics2D
    {
        static HashSet<(int, int)> s_Contacts = new HashSet<(int, int)>();

        /// <summary>
        /// Unlike Unity, which tests the colliders' real shapes and sends trigger messages only
        /// when one of the two objects has a Rigidbody2D, this stub reports any trigger pair whose
        /// axis-aligned world boxes touch. It sends only OnTriggerEnter2D, never OnTriggerStay2D or
        /// OnTriggerExit2D.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> live = new List<Collider2D>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                live.Add(c);
                boxes.Add(c.bounds);
            }
            var contacts = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    Bounds p = boxes[i], q = boxes[j];
                    if (p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    contacts.Add(key);
                    if (!s_Contacts.Contains(key)) entered.Add((a, b));
                }
            s_Contacts = contacts;
            foreach (var (a, b) in entered)
            {
                if (a && b) a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                if (a && b) b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
