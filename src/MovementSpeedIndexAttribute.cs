using UnityEngine;

/// <summary>
/// Shows an int field as a choice of the movement speeds in SplineObjectData.
/// </summary>
public class MovementSpeedIndexAttribute : PropertyAttribute
{
}
