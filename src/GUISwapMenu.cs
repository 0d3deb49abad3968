/*
 * Swaps two GUIMenus on click. Unless either is mid-transition, it hides one, sends StartDisplay
 * to the other's children and shows it, passing itself so GUIMenu can report back through
 * OnHidden.
 */
using UnityEngine;

public class GUISwapMenu : MonoBehaviour
{
    public GUIMenu m_ShowMenus = null;
    public GUIMenu m_HideMenus = null;
    public bool m_bShowOnStart = false;

    void Start()
    {
        if (m_bShowOnStart == true)
        {
            m_ShowMenus.Show(this);
        }
    }

    void OnCustomMouseUpAsButton()
    {
        if (m_HideMenus.bChanging == true || m_ShowMenus.bChanging == true)
        {
            return;
        }

        m_HideMenus.Hide(this);

        m_ShowMenus.BroadcastMessage("StartDisplay", SendMessageOptions.DontRequireReceiver);
        m_ShowMenus.Show(this);
    }

    public void OnShown()
    {
    }

    public void OnHidden()
    {
    }
}
