/*
 * Converts between Unity's RGB Color and hue, saturation and brightness: the Color constructor
 * derives h, s and b from the largest and smallest channels, and ToColor rebuilds the channels
 * from them, carrying alpha both ways.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (all in 0..1) with alpha.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        a = 1f;
    }

    public HSBColor(Color col)
    {
        float max = Mathf.Max(col.r, Mathf.Max(col.g, col.b));
        float min = Mathf.Min(col.r, Mathf.Min(col.g, col.b));
        float delta = max - min;

        h = 0f;
        // A grey, with all channels equal, has no hue, so h stays 0.
        if (delta > 0f)
        {
            if (max == col.r)
            {
                h = (col.g - col.b) / delta;
            }
            else if (max == col.g)
            {
                h = (col.b - col.r) / delta + 2f;
            }
            else
            {
                h = (col.r - col.g) / delta + 4f;
            }
            // Each branch gives the hue in sixths of the circle, offset by 0, 2 or 4; pure green
            // (0,1,0) gives 2, so h = 1/3.
            h /= 6f;
            if (h < 0f)
            {
                h += 1f;
            }
        }

        s = max > 0f ? delta / max : 0f;
        b = max;
        a = col.a;
    }

    public Color ToColor()
    {
        float r = b;
        float g = b;
        float bl = b;

        if (s > 0f)
        {
            // Hue wraps, so values pushed past 1 (or below 0) stay on the circle.
            float hue = (h - Mathf.Floor(h)) * 6f;
            // For example, h = 0.25 gives hue 1.5, so sector 1 and f = 0.5.
            int sector = (int)hue % 6;
            float f = hue - (int)hue;
            float p = b * (1f - s);
            float q = b * (1f - s * f);
            float t = b * (1f - s * (1f - f));

            switch (sector)
            {
                case 0: r = b; g = t; bl = p; break;
                case 1: r = q; g = b; bl = p; break;
                case 2: r = p; g = b; bl = t; break;
                case 3: r = p; g = q; bl = b; break;
                case 4: r = t; g = p; bl = b; break;
                default: r = b; g = p; bl = q; break;
            }
        }

        return new Color(r, g, bl, a);
    }
}
