/*
 * At Awake, rescales the font sizes, pixel offsets and pixel insets of the GUIText and GUITexture
 * components on this object and its active children. The scale factor is published through
 * getTextDpiAdjustCoef.
 */
using UnityEngine;

public class GUITextDpiAdjust : MonoBehaviour
{
    /// <summary>
    /// Stays 1 until an Awake runs. Each Awake overwrites it, so the last one wins.
    /// </summary>
    static float s_TextDpiAdjustCoef = 1f;

    public static float getTextDpiAdjustCoef()
    {
        return s_TextDpiAdjustCoef;
    }

    // Use this for initialization
    void Awake()
    {
        float deviceDpi = GetDPI();

        // For example, 240 dpi and a screen coefficient of 1 give 1.5, so font size 15 becomes 22
        // after flooring.
        s_TextDpiAdjustCoef = (deviceDpi / 160f) * GameCamera.Singleton.CoefScreenResolution;

        GUIText[] guiTexts = transform.GetComponentsInChildren<GUIText>();
        foreach (GUIText element in guiTexts)
        {
            int fontSize = element.fontSize;
            int newFontSize = Mathf.FloorToInt(fontSize * s_TextDpiAdjustCoef);

            Vector2 pixelOffset = element.pixelOffset;
            pixelOffset.x *= s_TextDpiAdjustCoef;
            pixelOffset.y *= s_TextDpiAdjustCoef;
            element.pixelOffset = pixelOffset;

            element.fontSize = newFontSize;

        }

        GUITexture[] guiTextures = transform.GetComponentsInChildren<GUITexture>();
        foreach(GUITexture element in guiTextures)
        {
            Rect pixelInset = element.pixelInset;
            pixelInset.x *= s_TextDpiAdjustCoef;
            pixelInset.y *= s_TextDpiAdjustCoef;
            pixelInset.width *= s_TextDpiAdjustCoef;
            pixelInset.height *= s_TextDpiAdjustCoef;
            element.pixelInset = pixelInset;
        }
    }

    float GetDPI()
    {
        // Screen.dpi is 0 when unknown, and 160 then makes the dpi part of the factor equal to 1.
        return Screen.dpi == 0 ? 160f : Screen.dpi;
    }
}
