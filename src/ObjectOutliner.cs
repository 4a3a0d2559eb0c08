using UnityEngine;

/// <summary>
/// Marks an object for the outline highlight; outline groups write the colour to draw it with
/// (clear draws nothing).
/// </summary>
public class ObjectOutliner : MonoBehaviour
{
    public Color outlineColor = Color.clear;
}
