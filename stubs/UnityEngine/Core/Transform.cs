// Stand-in for the Unity engine: Transform (position/rotation/scale hierarchy) and RectTransform. Plain .NET, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    // World = parent's world transform applied to this one's local scale, then rotation, then position.
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                p = t.m_LocalRotation * Scale(p, t.m_LocalScale, false) + t.m_LocalPosition;
            return p;
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            return Scale(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale, true);
        }

        static Vector3 Scale(Vector3 v, Vector3 s, bool divide)
        {
            if (!divide) return new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        // Product of the scales up to the root (rotations ignored).
        Vector3 LossyScale()
        {
            Vector3 s = Vector3.one;
            // With a rotated child under a non-uniformly scaled parent, this product differs from
            // Unity's lossyScale, which is read from the rotated world matrix; SetParent keeps
            // only this product as the world scale.
            for (Transform t = this; t != null; t = t.m_Parent) s = Scale(s, t.m_LocalScale, false);
            return s;
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        // ---- hierarchy ----

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (Transform t = parent; t != null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = LossyScale();
            Quaternion rot = rotation;
            bool wasActive = m_GameObject.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = parent == null ? scale : Scale(scale, parent.LossyScale(), true);
            }
            m_GameObject.ActivationChanged(wasActive);
        }

        public int childCount { get { return m_Children.Count; } }

        /// <summary>
        /// An out-of-range index throws List's ArgumentOutOfRangeException here, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }

        // A direct child by name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        // Along the transform's own axes (its world rotation; scale does not count).
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        // About the transform's own axes.
        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition;

        // Size = the parent rect's size between the anchors + sizeDelta; a root with a Canvas covers the screen.
        public Rect rect
        {
            get
            {
                Vector2 size;
                if (m_Parent is RectTransform p)
                {
                    Vector2 ps = p.rect.size;
                    size = new Vector2(ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                }
                else if (m_Parent == null && m_GameObject.GetComponent<Canvas>() != null)
                    size = new Vector2(Screen.width, Screen.height);
                else
                    size = sizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Upper-right corner relative to the upper-right anchor.
        public Vector2 offsetMax
        {
            get { return new Vector2(m_AnchoredPosition.x + sizeDelta.x * (1f - m_Pivot.x), m_AnchoredPosition.y + sizeDelta.y * (1f - m_Pivot.y)); }
            set
            {
                Vector2 old = offsetMax, d = new Vector2(value.x - old.x, value.y - old.y);
                sizeDelta = sizeDelta + d;
                m_AnchoredPosition = m_AnchoredPosition + new Vector2(d.x * m_Pivot.x, d.y * m_Pivot.y);
            }
        }
    }
}
