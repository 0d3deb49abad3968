// Stand-in for the Unity engine: Animator (triggers only; the host attaches an animation event to a trigger). Plain .NET, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [System.Serializable]
        internal class TriggerEvent
        {
            public string trigger;
            public float clipLength;
            public string message;
            public bool setsGUIElements;    // the clip leaves the legacy GUI elements under the animator in or out of view
            public bool guiElementsEnabled;
        }

        internal List<TriggerEvent> m_TriggerEvents = new List<TriggerEvent>();
        TriggerEvent m_Pending;     // the clip playing, null when none
        float m_PendingLeft;

        static readonly List<Animator> s_Pending = new List<Animator>();

        // Host only (not Unity): the clip a trigger starts lasts clipLength (scaled time) and ends with an
        // animation event sending `message` to this object; given guiElementsEnabled, the clip ends with the legacy GUI
        // elements under the animator enabled (moved into view) or disabled (out of view).
        public void AddTriggerEvent(string trigger, float clipLength, string message, bool? guiElementsEnabled = null)
        {
            m_TriggerEvents.Add(new TriggerEvent { trigger = trigger, clipLength = clipLength, message = message,
                setsGUIElements = guiElementsEnabled.HasValue, guiElementsEnabled = guiElementsEnabled == true });
        }

        // A trigger with an event starts its clip, replacing the clip (and event) still running.
        public void SetTrigger(string name)
        {
            TriggerEvent e = m_TriggerEvents.Find(t => t.trigger == name);
            if (e == null) return;
            m_Pending = e;
            m_PendingLeft = e.clipLength;
            if (!s_Pending.Exists(a => ReferenceEquals(a, this))) s_Pending.Add(this);
        }

        // Clips advance only while the animator is enabled on an active object.
        internal static void Step()
        {
            foreach (Animator a in s_Pending.ToArray())
            {
                if (a == null || a.m_Pending == null) continue;
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.m_PendingLeft -= Time.deltaTime;
                if (a.m_PendingLeft > 0f) continue;
                TriggerEvent e = a.m_Pending;
                a.m_Pending = null;
                if (e.setsGUIElements)
                    foreach (GUIElement element in a.GetComponentsInChildren<GUIElement>(true)) element.enabled = e.guiElementsEnabled;
                a.gameObject.SendMessage(e.message, SendMessageOptions.DontRequireReceiver);
            }
            s_Pending.RemoveAll(a => a == null || a.m_Pending == null);
        }
    }
}
