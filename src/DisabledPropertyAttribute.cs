using UnityEngine;

/// <summary>
/// Greys the field out unless the named bool field is set (or, with INVERSE, while it is set).
/// </summary>
public class DisabledPropertyAttribute : PropertyAttribute {
    public readonly string field;
    public readonly DisabledFlags flags;

    public DisabledPropertyAttribute(string field, DisabledFlags flags = DisabledFlags.NONE) {
        this.field = field;
        this.flags = flags;
    }

    /// <summary>
    /// inverse true is the same as DisabledFlags.INVERSE.
    /// </summary>
    public DisabledPropertyAttribute(string field, bool inverse) : this(field, inverse ? DisabledFlags.INVERSE : DisabledFlags.NONE) {
    }
}
