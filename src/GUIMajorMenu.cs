/*
 * Shows and hides a top-level menu object together with its Animator, and hides the submenu last
 * shown through GUIMenu.Show when it goes away. Hide runs as a coroutine that fires the Hide
 * trigger, waits one second and only then deactivates the object, and m_bHiding marks that wait
 * for Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GUIMajorMenu : MonoBehaviour
{
    public Animator m_GuiAnimator = null;

    GUIMenu m_ActiveMenu = null;
    bool m_bHiding = false;

    public GUIMenu ActiveMenu
    {
        get
        {
            return m_ActiveMenu;
        }
        set
        {
            m_ActiveMenu = value;
        }
    }

    void Awake()
    {
    }

    public void Show()
    {
        // A Show during the hide's wait ends that hide now (deactivating stops it), so the menu is
        // shown again below.
        if (m_bHiding == true)
        {
            m_bHiding = false;
            gameObject.SetActive(false);
        }
        // Only an inactive object is activated and animated, so calling Show on a menu that is
        // already shown does nothing.
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);

            if (m_GuiAnimator != null)
            {
                m_GuiAnimator.SetTrigger("Show");
            }

        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf == true)
        {
            m_bHiding = true;
            StartCoroutine("HideInternal");
        }
    }

    public IEnumerator HideInternal()
    {
        if (m_GuiAnimator != null)
        {
            m_GuiAnimator.SetTrigger("Hide");
        }
        if (m_ActiveMenu != null)
        {
            m_ActiveMenu.Hide(null);
        }
        yield return new WaitForSeconds(1f);
        m_bHiding = false;
        gameObject.SetActive(false);
    }
}
