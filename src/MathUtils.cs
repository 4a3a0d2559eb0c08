using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Number and vector helpers, most of them usable as extension methods.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// True when a and b differ by no more than epsilon.
    /// </summary>
    public static bool Almost(this float a, float b, float epsilon = 0.0001f)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    /// <summary>
    /// True when every component of a and b differs by no more than epsilon.
    /// </summary>
    public static bool Almost(Vector4 a, Vector4 b, float epsilon = 0.0001f)
    {
        return Almost(a.x, b.x, epsilon) && Almost(a.y, b.y, epsilon) && Almost(a.z, b.z, epsilon) && Almost(a.w, b.w, epsilon);
    }

    /// <summary>
    /// False for NaN and infinities.
    /// </summary>
    public static bool IsValid(float value)
    {
        return !float.IsNaN(value) && !float.IsInfinity(value);
    }

    public static bool XOR(bool a, bool b)
    {
        return a != b;
    }

    /// <summary>
    /// The smallest of the values; none gives float.MaxValue.
    /// </summary>
    public static float Min(IEnumerable<float> values)
    {
        float min = float.MaxValue;
        foreach (float value in values)
        {
            min = Mathf.Min(min, value);
        }
        return min;
    }

    /// <summary>
    /// Moves current toward target so that, at a steady frame rate, it gets there in about lerpTime
    /// seconds; a lerpTime of 0 or less jumps straight to the target.
    /// </summary>
    public static float LerpInSeconds(float current, float target, float lerpTime, float deltaTime)
    {
        return lerpTime > 0f ? Mathf.Lerp(current, target, deltaTime / lerpTime) : target;
    }

    public static Color LerpInSeconds(Color current, Color target, float lerpTime, float deltaTime)
    {
        return lerpTime > 0f ? Color.Lerp(current, target, deltaTime / lerpTime) : target;
    }

    /// <summary>
    /// The vector shortened to maxLength if it is longer.
    /// </summary>
    public static Vector3 LimitMagnitude(Vector3 vector, float maxLength)
    {
        return Vector3.ClampMagnitude(vector, maxLength);
    }

    public static Vector2 WithX(this Vector2 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector3 WithY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    public static Vector3 WithZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }

    /// <summary>
    /// The x and y components.
    /// </summary>
    public static Vector2 XY(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    /// The x and z components, as a position on the ground plane.
    /// </summary>
    public static Vector2 XZ(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.z);
    }

    /// <summary>
    /// A ground-plane position back in 3D: x stays x, y becomes z, height 0.
    /// </summary>
    public static Vector3 ToVec3XZ(this Vector2 vector)
    {
        return new Vector3(vector.x, 0f, vector.y);
    }

    /// <summary>
    /// Component-wise product.
    /// </summary>
    public static Vector3 Multiply(this Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static Vector2 Multiplied(this Vector2 a, Vector2 b)
    {
        return new Vector2(a.x * b.x, a.y * b.y);
    }

    public static Vector3 Multiplied(this Vector3 a, Vector3 b)
    {
        return Multiply(a, b);
    }

    /// <summary>
    /// The point of the segment from a to b nearest to point.
    /// </summary>
    public static Vector3 ClosestPointOnLine(this Vector3 a, Vector3 b, Vector3 point)
    {
        Vector3 line = b - a;
        float lengthSquared = line.sqrMagnitude;
        if (lengthSquared <= 0f)
        {
            return a;
        }
        float t = Mathf.Clamp01(Vector3.Dot(point - a, line) / lengthSquared);
        return a + line * t;
    }

    /// <summary>
    /// The plane's normal turned to point upwards, whichever way round the plane was built.
    /// </summary>
    public static Vector3 UpNormal(this Plane plane)
    {
        return plane.normal.y < 0f ? -plane.normal : plane.normal;
    }
}
