/*
 * Builds a tab strip from naming conventions and keeps exactly one tab panel open. On Start, UITab
 * scans its direct children for a "TabButton_" object that has a Button and a matching "TabPanel_"
 * child. It wraps each pair in a UITabItem, hides it, and then selects the starting tab. A button
 * click routes back through SetCurrentTab, which hides the old item and shows the new one; showing
 * plays a sound and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

[System.Serializable]
public class UITabItem
{
    UITab m_Tab;

    GameObject m_Button;
    GameObject m_Panel;

    public UITabItem(UITab tab, GameObject button, Button btn, GameObject panel)
    {
        m_Tab = tab;
        m_Button = button;
        m_Panel = panel;

        btn.onClick.AddListener(OnClick);
    }

    public string Name()
    {
        // Ten is the length of "TabButton_", so "TabButton_Help" yields "Help".
        return m_Button.name.Substring(10);
    }

    public void OnClick()
    {
        m_Tab.SetCurrentTab(this);
    }
    public void Hide()
    {
        m_Panel.SetActive(false);

        var image = m_Button.GetComponent<Image>();
        var color = image.color;
        // Dims an unselected tab button to half the panel's alpha: a panel alpha of 0.8 gives 0.4.
        color.a = m_Panel.GetComponent<Image>().color.a * 0.5f;
        image.color = color;
    }

    public void Show()
    {
        m_Panel.SetActive(true);

        var image = m_Button.GetComponent<Image>();
        var color = image.color;
        color.a = m_Panel.GetComponent<Image>().color.a;
        image.color = color;

        SoundFxManager.Singleton.PlayButtonFx();

        Analytics.CustomEvent("UIMenuTab", new Dictionary<string, object>
        {
            { "Name", m_Tab.gameObject.name},
            { "Tab", Name()}
        });
    }
    
}

public class UITab : MonoBehaviour
{
    UITabItem m_CurrentTabItem = null;
    List<UITabItem> m_Items= new List<UITabItem>();

    [SerializeField]
    string m_StartingTab = string.Empty;

    void Start ()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            var child = transform.GetChild(i);

            if (child.gameObject.name.StartsWith("TabButton_"))
            {
                var button = child.GetComponentInChildren<Button>();

                // Buttons without a Button component, or without a matching panel, never become
                // tabs.
                if (button == null)
                    continue;

                var name = child.gameObject.name.Substring(10);

                // The name is looked up among direct children only.
                var panel = transform.FindChild("TabPanel_" + name);
                if (panel)
                {
                    UITabItem item = new UITabItem(this, child.gameObject, button, panel.gameObject);
                    m_Items.Add(item);
                    item.Hide();

                }

            }
        }

        // SetTab may already have been called before Start ran; the name it stored is applied here
        // once the items exist.
        SetTab(m_StartingTab);
    }


    UITabItem FindTabItem(string name)
    {
        return m_Items.Find(x => x.Name() == name);
    }

    public void SetTab(string name)
    {
        // The name is stored even when no item matches, so a call made before Start still takes
        // effect.
        m_StartingTab = name;
        UITabItem item = FindTabItem(name);
        if (item != null)
            SetCurrentTab(item);
    }

    public void SetCurrentTab(UITabItem item)
    {
        // Selecting the current tab again does nothing, so the sound and the analytics event are
        // not repeated.
        if (m_CurrentTabItem != item)
        {
            if(m_CurrentTabItem != null)
                m_CurrentTabItem.Hide();

            m_CurrentTabItem = item;

            if(m_CurrentTabItem != null)
                m_CurrentTabItem.Show();
        }
    }

}
