using UnityEngine;

/// <summary>
/// Edits a float through a function of it: as a percentage, or as the root of a stored square.
/// </summary>
public class FloatFunctionAttribute : PropertyAttribute
{
    public enum FloatFunction
    {
        PERCENT,
        SQUARE,
    }

    public FloatFunctionAttribute(FloatFunction function)
    {
    }
}
