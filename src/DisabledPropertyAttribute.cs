using UnityEngine;

/// <summary>
/// Greys the field out unless the named bool field is set (or, with INVERSE, while it is set).
/// </summary>
public class DisabledPropertyAttribute : PropertyAttribute
{
    public DisabledPropertyAttribute(string field, DisabledFlags flags = DisabledFlags.NONE)
    {
    }

    /// <summary>
    /// inverse true is the same as DisabledFlags.INVERSE.
    /// </summary>
    public DisabledPropertyAttribute(string field, bool inverse)
    {
    }
}
