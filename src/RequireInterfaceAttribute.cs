using System;
using UnityEngine;

/// <summary>
/// Accepts only objects that implement the given interface in an Object field.
/// </summary>
public class RequireInterfaceAttribute : PropertyAttribute
{
    public RequireInterfaceAttribute(Type interfaceType)
    {
    }
}
