using UnityEngine;

/// <summary>
/// Draws a bool as a button labelled for its on and off states; with a property name the button
/// sets that property instead of the field.
/// </summary>
public class ShowToggleAsButtonAttribute : PropertyAttribute
{
    public ShowToggleAsButtonAttribute(string onLabel, string offLabel = null, string propertyName = null)
    {
    }
}
