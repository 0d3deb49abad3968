// Stand-in for the Unity engine: GameObject, Component, Behaviour (activation, components, messages). Plain .NET, draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            s_All.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws a UnityException when a tag that is
        /// not defined in the project's tag list is set, and FindGameObjectsWithTag throws in the
        /// same way. Neither check is made in this stub.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, and activeInHierarchy reports it as
            // inactive. In Unity, any such use of a destroyed object throws a
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            ActivationChanged(was);
        }

        internal void ActivationChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (now && !was) Wake();
            else if (was && !now) Sleep();
        }

        // The object has just become active in the hierarchy: Awake (first time) and OnEnable, children after.
        internal void Wake()
        {
            foreach (Component c in m_Components.ToArray())
            {
                if (!activeInHierarchy) return;
                if (!c.m_Destroyed) c.Activate();
            }
            foreach (Transform child in transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && activeInHierarchy) child.m_GameObject.Wake();
        }

        // The object has just stopped being active in the hierarchy: OnDisable, and its coroutines end.
        internal void Sleep()
        {
            foreach (Component c in m_Components.ToArray()) c.Deactivate();
            foreach (Transform child in transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) child.m_GameObject.Sleep();
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b) MonoBehaviour.s_All.Add(b);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!m_Components.Any(c => r.m_Type.IsInstanceOfType(c))) AddComponent(r.m_Type);
            Component added = (Component)Activator.CreateInstance(type, true);
            Attach(added);
            added.EngineAdded();
            if (activeInHierarchy) added.Activate();
            return added;
        }

        // A RectTransform takes the place of the plain Transform (same place in the hierarchy).
        internal Transform ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (type.IsInstanceOfType(old)) return old;
            Transform n = (Transform)Activator.CreateInstance(type, true);
            n.m_GameObject = this;
            n.m_LocalPosition = old.m_LocalPosition;
            n.m_LocalRotation = old.m_LocalRotation;
            n.m_LocalScale = old.m_LocalScale;
            n.m_Parent = old.m_Parent;
            n.m_Children = old.m_Children;
            foreach (Transform child in n.m_Children) child.m_Parent = n;
            if (n.m_Parent != null) n.m_Parent.m_Children[n.m_Parent.m_Children.IndexOf(old)] = n;
            m_Components[0] = n;
            old.m_Destroyed = true;
            return n;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        // Depth first, this object first; inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(m_Components.OfType<T>());
            foreach (Transform child in transform.m_Children) child.m_GameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { Message(methodName, null, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { Message(methodName, value, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, SendMessageOptions options) { Message(methodName, null, options, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, options, false); }
        public void BroadcastMessage(string methodName) { Message(methodName, null, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, object value) { Message(methodName, value, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Message(methodName, null, options, true); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Message(methodName, value, options, true); }

        void Message(string methodName, object value, SendMessageOptions options, bool broadcast)
        {
            if (Deliver(methodName, value, broadcast) == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Every MonoBehaviour (enabled or not) of an active object; Broadcast also its active children.
        int Deliver(string methodName, object value, bool broadcast)
        {
            if (!activeInHierarchy) return 0;
            int received = 0;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed && Magic.Send(b, methodName, value)) received++;
            if (broadcast)
                foreach (Transform child in transform.m_Children.ToArray())
                    received += child.m_GameObject.Deliver(methodName, value, true);
            return received;
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            // Names are compared whole and in creation order. Unity's Find also walks a path such
            // as "Parent/Child" down the hierarchy, while here that string only matches an object
            // whose own name is exactly "Parent/Child".
            foreach (GameObject g in s_All)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return s_All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        // ---- destruction (end of frame) ----

        internal void DestroyTree()
        {
            if (activeInHierarchy) Sleep();
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b && b.m_Awoken) Magic.Call(b, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour b) Coroutine.StopAll(b);
                }
            }
            transform.m_Parent?.m_Children.Remove(transform);
        }

        void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in transform.m_Children) child.m_GameObject.CollectTree(tree);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            c.Deactivate();
            if (c is MonoBehaviour b && b.m_Awoken) Magic.Call(b, "OnDestroy");
            m_Components.Remove(c);
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) Coroutine.StopAll(mb);
        }

        // Drops destroyed objects from the registries.
        internal static void Sweep()
        {
            s_All.RemoveAll(g => g.m_Destroyed);
            MonoBehaviour.s_All.RemoveAll(b => b.m_Destroyed);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_GameObject.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, value, options); }

        // Engine hooks: right after AddComponent makes a new instance; when the object first becomes active.
        internal virtual void EngineAdded() { }
        internal virtual void EngineAwake() { }

        // Awake once, then OnEnable for an enabled behaviour (the object is active in the hierarchy).
        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                EngineAwake();
                if (this is MonoBehaviour mb) Magic.Call(mb, "Awake");
            }
            if (this is Behaviour b && b.m_Enabled && !b.m_Live && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                b.m_Live = true;
                if (this is MonoBehaviour mb) Magic.Call(mb, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (this is MonoBehaviour mb) Coroutine.StopAll(mb);
            if (this is Behaviour b && b.m_Live)
            {
                b.m_Live = false;
                if (this is MonoBehaviour m) Magic.Call(m, "OnDisable");
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Live;   // OnEnable sent and no OnDisable since: enabled on an active object

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!m_Awoken || m_Destroyed || !m_GameObject.activeInHierarchy) return;
                if (value) Activate();
                else if (m_Live)
                {
                    m_Live = false;
                    if (this is MonoBehaviour mb) Magic.Call(mb, "OnDisable");
                }
            }
        }
    }
}
