/*
 * Serializable holders for the sky and main-shade colours that Background computes and fades to,
 * and for the dust objects whose particles it recolours.
 */
using UnityEngine;

[System.Serializable]
public class DustSettings
{
    public Dust[] m_DustList;
}

[System.Serializable]
public class BackgroundParam
{
    public Color m_Sky = Color.white;
    public DustSettings m_DustSettings = new DustSettings();
    public Color m_SlopeMainShadeAbove = Color.black;
}
