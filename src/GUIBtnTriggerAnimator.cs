/*
 * Sets the configured trigger on the assigned Animator whenever InputManager reports a click.
 */
using UnityEngine;

public class GUIBtnTriggerAnimator : MonoBehaviour
{
    public Animator m_Animator = null;
    public string m_Trigger = string.Empty;

    void OnCustomMouseUpAsButton()
    {
        m_Animator.SetTrigger(m_Trigger);
    }
}
