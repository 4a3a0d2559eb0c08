using UnityEngine;

/// <summary>
/// Greys the field out unless the named enum field holds the given value.
/// </summary>
public class DisabledEnumPropertyAttribute : PropertyAttribute {
    public readonly string enumField;
    public readonly object value;
    public readonly DisabledFlags flags;

    public DisabledEnumPropertyAttribute(string enumField, object value, DisabledFlags flags = DisabledFlags.NONE) {
        this.enumField = enumField;
        this.value = value;
        this.flags = flags;
    }
}
