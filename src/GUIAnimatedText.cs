/*
 * Enlarges a GUIText's font while InputManager reports the pointer over it.
 */
using UnityEngine;

public class GUIAnimatedText : MonoBehaviour
{
    GUIText m_GUIText = null;

    int m_FontSize = 0;

    // Use this for initialization
    void Start()
    {
        m_GUIText = GetComponent<GUIText>();
        m_FontSize = m_GUIText.fontSize;
    }

    void OnCustomMouseEnter()
    {
        // Adds 6 to the size stored at Start, so 20 becomes 26. Exit restores the stored value
        // instead of subtracting.
        m_GUIText.fontSize = m_FontSize + 6;
    }

    void OnCustomMouseExit()
    {
        m_GUIText.fontSize = m_FontSize;
    }
}
