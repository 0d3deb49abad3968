/*
 * Turns left-button or single-touch input into the OnCustomMouse messages the GUI components
 * listen for, by hit-testing the main camera's GUILayer. A press broadcasts enter to the element
 * under the pointer. Holding tracks the element under the pointer, sending exit and enter as it
 * moves. A release broadcasts a click and an exit to the element under the pointer. m_ElementOver
 * holds the element last sent an enter.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    GUILayer m_GUILayer = null;

    bool m_bMouseDown = false;

    GUIElement m_ElementOver = null;

    void Start()
    {
        m_GUILayer = Camera.main.GetComponent<GUILayer>();
        Input.multiTouchEnabled = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) == true)
        {
            // m_BMouseDown keeps a repeated down from sending a second enter, and keeps an up
            // without a prior down from clicking.
            if (m_bMouseDown == false)
            {
                OnCustomMouseDown();
            }
            m_bMouseDown = true;
        }
        else if (Input.GetMouseButtonUp(0) == true)
        {
            if (m_bMouseDown == true)
            {
                OnCustomMouseUp();
            }
            m_bMouseDown = false;
        }
        else if (m_bMouseDown == true)
        {
            OnCustomMouseHoldDown();
        }
    }

    void OnCustomMouseDown()
    {
        // Pressing on empty space sends nothing and leaves m_ElementOver unset.
        GUIElement element = m_GUILayer.HitTest(Input.mousePosition);
        if (element != null)
        {
            m_ElementOver = element;
            element.gameObject.BroadcastMessage("OnCustomMouseEnter", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnCustomMouseUp()
    {
        // A release only clicks the element still under the pointer. An element left before the
        // release gets its exit.
        GUIElement element = m_GUILayer.HitTest(Input.mousePosition);
        if (m_ElementOver != null && m_ElementOver != element)
        {
            m_ElementOver.gameObject.BroadcastMessage("OnCustomMouseExit", SendMessageOptions.DontRequireReceiver);
        }
        m_ElementOver = null;
        if (element != null)
        {
            element.gameObject.BroadcastMessage("OnCustomMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            element.gameObject.BroadcastMessage("OnCustomMouseExit", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnCustomMouseHoldDown()
    {
        GUIElement element = m_GUILayer.HitTest(Input.mousePosition);
        if (element != null)
        {
            // Staying on the same element sends nothing. Moving to another element sends exit to
            // the old one and enter to the new one.
            if (m_ElementOver == element)
            {
                return;
            }
            else
            {
                if (m_ElementOver != null)
                {
                    m_ElementOver.gameObject.BroadcastMessage("OnCustomMouseExit", SendMessageOptions.DontRequireReceiver);
                }
                m_ElementOver = element;
                element.gameObject.BroadcastMessage("OnCustomMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (m_ElementOver != null)
        {
            m_ElementOver.gameObject.BroadcastMessage("OnCustomMouseExit", SendMessageOptions.DontRequireReceiver);
            m_ElementOver = null;
        }
    }
}
