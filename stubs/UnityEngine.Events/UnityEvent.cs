// Stand-in for UnityEngine.Events: UnityEvent / UnityEvent<T> with runtime listeners, invoked over a copy
// of the list as Unity does (a listener added or removed during Invoke counts from the next Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_Listeners.RemoveAll(x => x.Equals(call)); }
        public void Invoke() { foreach (UnityAction call in m_Listeners.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Listeners.RemoveAll(x => x.Equals(call)); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Listeners.ToArray()) call(arg0); }
    }
}
