using UnityEngine;

/// <summary>
/// Greys the field out unless the named enum field holds the given value.
/// </summary>
public class DisabledEnumPropertyAttribute : PropertyAttribute
{
    public DisabledEnumPropertyAttribute(string enumField, object value, DisabledFlags flags = DisabledFlags.NONE)
    {
    }
}
