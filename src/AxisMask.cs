using System;
using UnityEngine;

/// <summary>
/// Chooses which of the x, y and z axes pass through when a position or rotation is copied.
/// </summary>
[Serializable]
public struct AxisMask
{
    public bool x;
    public bool y;
    public bool z;

    public AxisMask(bool x, bool y, bool z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static AxisMask ALL
    {
        get { return new AxisMask(true, true, true); }
    }

    /// <summary>
    /// Only the y axis, e.g. a heading without pitch or roll.
    /// </summary>
    public static AxisMask Y
    {
        get { return new AxisMask(false, true, false); }
    }

    /// <summary>
    /// The vector with the masked-out components set to 0.
    /// </summary>
    public static Vector3 Mask(AxisMask mask, Vector3 value)
    {
        return Mask(mask, value, Vector3.zero);
    }

    /// <summary>
    /// Each component from value where the axis passes, else from fallback.
    /// </summary>
    public static Vector3 Mask(AxisMask mask, Vector3 value, Vector3 fallback)
    {
        return new Vector3(mask.x ? value.x : fallback.x, mask.y ? value.y : fallback.y, mask.z ? value.z : fallback.z);
    }

    /// <summary>
    /// The rotation keeping only the Euler angles of the axes that pass.
    /// </summary>
    public static Quaternion Mask(AxisMask mask, Quaternion rotation)
    {
        return Quaternion.Euler(Mask(mask, rotation.eulerAngles));
    }
}
