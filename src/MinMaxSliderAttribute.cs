using UnityEngine;

/// <summary>
/// Draws a FloatRange as a two-handled slider between min and max.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute {
    public readonly float min;
    public readonly float max;

    public MinMaxSliderAttribute(float min, float max) {
        this.min = min;
        this.max = max;
    }
}
