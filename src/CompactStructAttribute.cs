using UnityEngine;

/// <summary>
/// Draws a struct's members inline on one line.
/// </summary>
public class CompactStructAttribute : PropertyAttribute {
    public readonly float labelWidth;
    public readonly LabelTypes labelTypes;

    public CompactStructAttribute() : this(0f, LabelTypes.All) {
    }

    public CompactStructAttribute(LabelTypes labelTypes) : this(0f, labelTypes) {
    }

    public CompactStructAttribute(float labelWidth, LabelTypes labelTypes) {
        this.labelWidth = labelWidth;
        this.labelTypes = labelTypes;
    }
}
