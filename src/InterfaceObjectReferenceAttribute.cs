using System;
using UnityEngine;

/// <summary>
/// Shows an Object field as a reference to a component implementing the given interface.
/// </summary>
public class InterfaceObjectReferenceAttribute : PropertyAttribute
{
    public InterfaceObjectReferenceAttribute(Type interfaceType)
    {
    }
}
