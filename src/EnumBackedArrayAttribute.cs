using System;
using UnityEngine;

/// <summary>
/// Labels an array's elements with the names of an enum's values, one element per value.
/// </summary>
public class EnumBackedArrayAttribute : PropertyAttribute {
    public readonly Type enumType;
    public readonly bool readOnly;

    public EnumBackedArrayAttribute(Type enumType, bool readOnly = false) {
        this.enumType = enumType;
        this.readOnly = readOnly;
    }
}
