/*
 * Keeps the last awakened instance as a global access point and caches the first UIBlur found on
 * this object or its children.
 */
using UnityEngine;


public class UIManager : MonoBehaviour
{
    static UIManager s_Instance = null;

    UIBlur m_Blur;

    void Awake()
    {
        s_Instance = this;

        m_Blur = GetComponentInChildren<UIBlur>();

    }

    public static UIManager Singleton { get { return s_Instance; } }

    public UIBlur Blur { get { return m_Blur; } }
}
