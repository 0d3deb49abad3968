/*
 * Serializable tutorial flags; Reset sets both back to true, matching their field defaults.
 */
using System.Xml.Serialization;

[System.Serializable]
public class TutoData
{
    public TutoData()
    {
    }

    public void Reset()
    {
        bNeedTuto = true;
        bShowHelpButton = true;
    }

    public bool bNeedTuto = true;
    public bool bShowHelpButton = true;
}
