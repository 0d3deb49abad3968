// Stand-in for the Unity engine: Object (identity, destroyed == null, deferred Destroy, Instantiate, Find). Plain .NET, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
        // Fields of these types are the engine's own bookkeeping, never copied by Instantiate.
        static readonly Type[] s_CoreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Instance IDs here count up from 1 for each object made; in Unity the engine assigns
        /// them, and objects created at runtime get negative ones.
        /// </summary>
        int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return m_Id; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o == null ? IsNull(this) : ReferenceEquals(this, o); }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return (this is Component c && c.m_GameObject == null ? "" : name) + " (" + GetType().FullName + ")"; }

        // ---- destruction: deferred to the end of the frame (or `t` seconds of game time later) ----

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) s_PendingDestroy.Add((obj, Time.time + t));
        }

        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }

        // Destroys whatever is due, including what OnDestroy handlers destroy in turn.
        internal static void DestroyPending()
        {
            while (true)
            {
                int i = s_PendingDestroy.FindIndex(p => p.due <= Time.time);
                if (i < 0) break;
                Object o = s_PendingDestroy[i].obj;
                s_PendingDestroy.RemoveAt(i);
                DestroyNow(o);
            }
            GameObject.Sweep();
        }

        internal static void ClearPending() { s_PendingDestroy.Clear(); }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g) g.DestroyTree();
            else if (o is Component c) c.m_GameObject.RemoveComponent(c);
            else o.m_Destroyed = true;
        }

        // Kept through scene loads: the object's root.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- finding: components on active objects ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in GameObject.s_All)
            {
                if (!g.activeInHierarchy) continue;
                if (g is T self) found.Add(self);
                foreach (Component c in g.m_Components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

        // The clone of a GameObject (or of a component's object) is a root, active as the original is, with new
        // component instances (constructors and field initializers run) given the original's serialized state;
        // references into the cloned hierarchy point at the clones, anything else (assets, outside objects) is shared.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An object that is neither a GameObject nor a component is copied field by field
                // here, so reference fields such as lists stay shared with the original and no
                // constructor runs; Unity instead makes a new instance and copies the serialized
                // data into it.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Id = ++s_NextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.m_LocalPosition = position ?? src.transform.position;
            root.transform.m_LocalRotation = rotation ?? src.transform.rotation;
            foreach (Component c in pairs) CopyFields(c, map[c], false, map);
            if (root.activeInHierarchy) root.Wake();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.m_ActiveSelf = src.m_ActiveSelf;
            Transform from = src.transform, to = from is RectTransform ? g.ReplaceTransform(typeof(RectTransform)) : g.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (parent != null)
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }
            map[src] = g;
            foreach (Component c in src.m_Components)
            {
                Component n = c == from ? to : (Component)Activator.CreateInstance(c.GetType(), true);
                if (c != from) g.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                map[c] = n;
                pairs.Add(c);
            }
            foreach (Transform child in from.m_Children) CloneTree(child.gameObject, to, map, pairs);
            return g;
        }

        // Copies the instance fields of src's types below the core engine types: all of them for types of this
        // (the engine's) assembly, only serialized ones for the game's, or all when `all` says so (inside engine data).
        static void CopyFields(object src, object dst, bool all, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && Array.IndexOf(s_CoreTypes, t) < 0; t = t.BaseType)
            {
                bool allHere = all || t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(kFields))
                    if (allHere || IsSerialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), allHere, map));
            }
        }

        static object CopyValue(object v, bool all, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object done;
            if (map.TryGetValue(v, out done)) return done;
            if (v is Object) return v;
            Type t = v.GetType();
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                    result = Delegate.Combine(result, one.Target is Object o && map.TryGetValue(o, out done)
                        ? Delegate.CreateDelegate(t, done, one.Method) : one);
                return result;
            }
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                map[v] = n;
                if (a.Rank == 1)
                    for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), all, map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in (IList)v) n.Add(CopyValue(e, all, map));
                return n;
            }
            bool construct = !all && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            object copy = construct ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, all, map);
            return copy;
        }

        // What Unity serializes: public or [SerializeField] fields, not readonly or [NonSerialized], of a serializable type.
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }
    }
}
