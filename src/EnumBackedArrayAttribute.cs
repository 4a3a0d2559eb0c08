using System;
using UnityEngine;

/// <summary>
/// Labels an array's elements with the names of an enum's values, one element per value.
/// </summary>
public class EnumBackedArrayAttribute : PropertyAttribute
{
    public EnumBackedArrayAttribute(Type enumType, bool readOnly = false)
    {
    }
}
