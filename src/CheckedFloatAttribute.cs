using UnityEngine;

/// <summary>
/// Draws a float with a checkbox; unchecked stores -1, which means "not set".
/// </summary>
public class CheckedFloatAttribute : PropertyAttribute {
    public readonly bool showLabel;

    public CheckedFloatAttribute(bool showLabel = true) {
        this.showLabel = showLabel;
    }
}
