/*
 * Marker attribute with no data, allowed on any target, for a property drawer to recognise.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.All)]
public class LevelIndexSelectorAttribute : PropertyAttribute
{
    public LevelIndexSelectorAttribute() { }
}
