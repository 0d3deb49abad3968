// Stand-in for the Unity engine: MonoBehaviour, coroutines, yield instructions, magic-method dispatch. Plain .NET, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> s_All = new List<MonoBehaviour>();
        internal bool m_Started;

        // The first step runs at once; the coroutine ends with its object (destroyed or deactivated).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Coroutine.s_Running.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Magic.Pick(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    // Scaled game time (Time.time).
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // Unscaled time (Time.realtimeSinceStartup).
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    // What a coroutine yields: null or anything unknown = next frame; WaitForSeconds(Realtime) = that long (and at
    // least the next frame); an IEnumerator or Coroutine = until that one has ended.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_Running = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        int m_Frame;
        float m_Until;
        bool m_Realtime;
        Coroutine m_WaitingOn, m_Waiter;
        bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

        internal void Step()
        {
            while (true)
            {
                object y;
                try
                {
                    if (!m_Routine.MoveNext()) { Finish(); return; }
                    y = m_Routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Finish();
                    return;
                }
                if (m_Done) return;
                if (y is IEnumerator nested) y = m_Owner.StartCoroutine(nested);
                if (y is Coroutine c)
                {
                    if (c.m_Done) continue;
                    m_WaitingOn = c;
                    c.m_Waiter = this;
                    return;
                }
                m_Frame = Time.frameCount + 1;
                m_Realtime = y is WaitForSecondsRealtime;
                m_Until = y is WaitForSeconds w ? Time.time + w.m_Seconds
                        : y is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.m_Seconds : float.MinValue;
                return;
            }
        }

        // A coroutine waiting for this one goes on at once.
        void Finish()
        {
            m_Done = true;
            s_Running.Remove(this);
            Coroutine waiter = m_Waiter;
            if (waiter != null && !waiter.m_Done && waiter.m_WaitingOn == this)
            {
                waiter.m_WaitingOn = null;
                waiter.Step();
            }
        }

        internal void Stop()
        {
            m_Done = true;
            s_Running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner)) c.Stop();
        }

        // The coroutine phase of a frame: resumes those whose wait is over.
        internal static void ResumeAll()
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done || c.m_WaitingOn != null || Time.frameCount < c.m_Frame) continue;
                if ((c.m_Realtime ? Time.realtimeSinceStartup : Time.time) < c.m_Until) continue;
                c.Step();
            }
        }
    }

    // Finds the engine's magic methods and message receivers by name: any access level, base classes too
    // (the most derived declaration first), cached per type.
    internal static class Magic
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (s_Cache.TryGetValue((type, name), out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return s_Cache[(type, name)] = list.ToArray();
        }

        // With a value: the first method taking one parameter that accepts it, else one without parameters.
        // Without: one without parameters, else one taking a reference (given null).
        internal static MethodInfo Pick(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0) none = none ?? m;
                else if (value != null ? p[0].ParameterType.IsInstanceOfType(value) : !p[0].ParameterType.IsValueType) one = one ?? m;
            }
            return value != null ? one ?? none : none ?? one;
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Pick(target.GetType(), name, value);
            if (m == null) return false;
            object result = Invoke(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (result is IEnumerator routine && target.m_GameObject.activeInHierarchy) target.StartCoroutine(routine);
            return true;
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            if (Methods(target.GetType(), name).Length > 0) Send(target, name, null);
        }

        // An exception in game code is logged and the frame goes on, as in Unity.
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
