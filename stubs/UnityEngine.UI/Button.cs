// Stand-in for Unity UI (uGUI) Button: onClick and interactable. The host clicks it with onClick.Invoke()
// (an active, enabled and interactable button, as Unity's own press requires).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public bool interactable = true;

        public ButtonClickedEvent onClick { get { return m_OnClick; } }
    }
}
