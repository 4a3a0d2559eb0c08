using System;
using UnityEngine;

/// <summary>
/// A scene's palette: named colours (each with an optional texture) that the vertex paint and the
/// UI pick by name.
/// </summary>
public class VPaintColourGroup : ScriptableObject
{
    [Serializable]
    public struct NamedColour
    {
        public string name;
        public Color colour;
        public Texture texture;
    }

    public NamedColour[] colours = new NamedColour[0];

    /// <summary>
    /// The first colour with that name; false, with white, when there is none.
    /// </summary>
    public bool TryGetColour(string name, out Color colour)
    {
        for (int i = 0; i < colours.Length; i++)
        {
            if (colours[i].name == name)
            {
                colour = colours[i].colour;
                return true;
            }
        }
        colour = Color.white;
        return false;
    }

    /// <summary>
    /// Points every entry that uses one texture at another.
    /// </summary>
    public void ReplaceTextureRefs(Texture from, Texture to)
    {
        for (int i = 0; i < colours.Length; i++)
        {
            if (colours[i].texture == from)
            {
                colours[i].texture = to;
            }
        }
    }
}
