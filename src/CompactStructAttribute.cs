using UnityEngine;

/// <summary>
/// Draws a struct's members inline on one line.
/// </summary>
public class CompactStructAttribute : PropertyAttribute
{
    public CompactStructAttribute(LabelTypes labelTypes = LabelTypes.All)
    {
    }

    public CompactStructAttribute(float labelWidth, LabelTypes labelTypes)
    {
    }
}
