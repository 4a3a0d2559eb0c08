using System;
using UnityEngine;

/// <summary>
/// A span of floats from one value to another, e.g. a time window or a distance band. to may lie
/// below from (a backwards block runs from its soft end down to its hard end); the tests and clamps
/// use the lower and upper ends whichever way round they are.
/// </summary>
[Serializable]
public struct FloatRange
{
    public float from;
    public float to;

    public FloatRange(float from, float to)
    {
        this.from = from;
        this.to = to;
    }

    /// <summary>
    /// The length of the span, to - from.
    /// </summary>
    public float Range
    {
        get { return to - from; }
    }

    /// <summary>
    /// The lower of the two ends.
    /// </summary>
    public float Min
    {
        get { return Mathf.Min(from, to); }
    }

    float Max
    {
        get { return Mathf.Max(from, to); }
    }

    public bool Contains(float value)
    {
        return Min <= value && value <= Max;
    }

    /// <summary>
    /// The value at a parameter along the span, not clamped: 0 is from, 1 is to, 0.5 the middle.
    /// </summary>
    public float GetValue(float param)
    {
        return from + (to - from) * param;
    }

    /// <summary>
    /// Where a value lies along the span, not clamped: from gives 0, to gives 1. An empty span
    /// gives 0.
    /// </summary>
    public float GetParam(float value)
    {
        if (to == from)
        {
            return 0f;
        }
        return (value - from) / (to - from);
    }

    public float ClampValue(float value)
    {
        return Mathf.Clamp(value, Min, Max);
    }

    /// <summary>
    /// Clamps the value to the span pulled in by margin at both ends.
    /// </summary>
    public float SoftClamp(float value, float margin)
    {
        return Mathf.Clamp(value, Min + margin, Max - margin);
    }

    /// <summary>
    /// This span with both ends clamped into min..max.
    /// </summary>
    public FloatRange ClampRange(float min, float max)
    {
        return new FloatRange(Mathf.Clamp(from, min, max), Mathf.Clamp(to, min, max));
    }

    public float RandomValue()
    {
        return UnityEngine.Random.Range(from, to);
    }

    /// <summary>
    /// Both ends squared, to test squared distances against a distance range.
    /// </summary>
    public FloatRange Square()
    {
        return new FloatRange(from * from, to * to);
    }

    public static FloatRange Lerp(FloatRange a, FloatRange b, float t)
    {
        return new FloatRange(Mathf.Lerp(a.from, b.from, t), Mathf.Lerp(a.to, b.to, t));
    }

    public static FloatRange Add(FloatRange a, FloatRange b)
    {
        return new FloatRange(a.from + b.from, a.to + b.to);
    }

    /// <summary>
    /// The span moved by offset.
    /// </summary>
    public static FloatRange operator +(FloatRange range, float offset)
    {
        return new FloatRange(range.from + offset, range.to + offset);
    }

    /// <summary>
    /// Both ends scaled, e.g. offsets times 1 / length give parameters.
    /// </summary>
    public static FloatRange operator *(FloatRange range, float scale)
    {
        return new FloatRange(range.from * scale, range.to * scale);
    }

    public static bool operator ==(FloatRange a, FloatRange b)
    {
        return a.from == b.from && a.to == b.to;
    }

    public static bool operator !=(FloatRange a, FloatRange b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is FloatRange && this == (FloatRange)obj;
    }

    public override int GetHashCode()
    {
        return from.GetHashCode() * 31 + to.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("[{0} - {1}]", from, to);
    }
}
