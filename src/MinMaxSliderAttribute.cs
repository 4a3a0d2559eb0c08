using UnityEngine;

/// <summary>
/// Draws a FloatRange as a two-handled slider between min and max.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute
{
    public MinMaxSliderAttribute(float min, float max)
    {
    }
}
