using UnityEngine;

/// <summary>
/// Draws a float with a checkbox; unchecked stores -1, which means "not set".
/// </summary>
public class CheckedFloatAttribute : PropertyAttribute
{
    public CheckedFloatAttribute(bool showLabel = true)
    {
    }
}
