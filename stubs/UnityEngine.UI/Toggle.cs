// Stand-in for Unity UI (uGUI) Toggle: setting isOn fires onValueChanged only when the value changes, as in
// Unity. The host clicks it by flipping isOn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField]
        bool m_IsOn = false;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
