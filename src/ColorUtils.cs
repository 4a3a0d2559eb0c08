using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class ColorUtils
{
    /// <summary>
    /// The colour written as hex "RRGGBBAA", e.g. "FF9933FF" is opaque orange.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        uint rgba = uint.Parse(hex, NumberStyles.HexNumber);
        return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
    }
}
