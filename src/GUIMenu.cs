/*
 * Runs one submenu's show and hide animations and blocks overlapping transitions. Show or Hide
 * sets the Animator trigger and m_bChanging, and further calls are ignored until OnShown or
 * OnHidden clears the flag. The GUISwapMenu passed in is told through OnHidden when a hide
 * finishes, and Show also registers this menu as its GUIMajorMenu's ActiveMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMenu : MonoBehaviour
{
    // Major Menu
    public GUIMajorMenu m_MajorMenu = null;
    Animator m_Animator = null;
    GUISwapMenu m_SwapMenu = null;

    bool m_bChanging = false;

    public bool bChanging
    {
        get
        {
            return m_bChanging;
        }
    }

	#region Unity method
    void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }
	#endregion

    public void Show(GUISwapMenu swapMenu)
    {
        if (m_bChanging == true)
        {
            return;
        }

        m_MajorMenu.ActiveMenu = this;

        m_SwapMenu = swapMenu;

        m_Animator.SetTrigger("Show");

        m_bChanging = true;
    }

    public void Hide(GUISwapMenu swapMenu)
    {
        if (m_bChanging == true)
        {
            return;
        }

        m_SwapMenu = swapMenu;

        m_Animator.SetTrigger("Hide");

        m_bChanging = true;
    }

    void OnShown()
    {
        m_SwapMenu = null;

        m_bChanging = false;
    }

    void OnHidden()
    {
        if (m_SwapMenu != null)
        {
            m_SwapMenu.OnHidden();
            m_SwapMenu = null;
        }

        m_bChanging = false;
    }
}
