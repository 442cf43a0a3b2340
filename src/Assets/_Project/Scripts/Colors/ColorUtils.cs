/*
 * Unpacks a 0xRRGGBB integer into 0..1 channels with the given alpha, ignoring the top byte;
 * 0xFF8000 gives (1, ≈0.5, 0).
 */
using UnityEngine;

public static class ColorUtils
{
    public static Color HexToColor(uint rgb, float alpha)
    {
        float r = ((rgb >> 16) & 0xFF) / 255f;
        float g = ((rgb >> 8) & 0xFF) / 255f;
        float b = (rgb & 0xFF) / 255f;
        return new Color(r, g, b, alpha);
    }
}
