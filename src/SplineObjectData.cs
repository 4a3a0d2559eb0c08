using UnityEngine;

/// <summary>
/// Movement data of a spline mover: the speeds its movement animations run at, indexed by movement
/// speed index.
/// </summary>
public class SplineObjectData : ScriptableObject
{
    public float[] movementSpeedValues;
}
