/*
 * A marker attribute with no members, allowed on any target.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.All)]
public class SplineObjectSpeedAttribute : PropertyAttribute
{
}
