using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ready-made curves and helpers for AnimationCurve. Each preset is a new curve, so whoever gets
/// one may change it freely.
/// </summary>
public static class AnimationCurveUtils
{
    public static AnimationCurve Linear
    {
        get { return AnimationCurve.Linear(0f, 0f, 1f, 1f); }
    }

    /// <summary>
    /// 0 to 1, starting slowly (t squared).
    /// </summary>
    public static AnimationCurve EaseIn
    {
        get { return new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f)); }
    }

    /// <summary>
    /// 0 to 1, ending slowly.
    /// </summary>
    public static AnimationCurve EaseOut
    {
        get { return new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f)); }
    }

    public static AnimationCurve EaseInOut
    {
        get { return AnimationCurve.EaseInOut(0f, 0f, 1f, 1f); }
    }

    /// <summary>
    /// 1 down to 0, leaving 1 slowly.
    /// </summary>
    public static AnimationCurve EaseInDown
    {
        get { return new AnimationCurve(new Keyframe(0f, 1f, 0f, 0f), new Keyframe(1f, 0f, -2f, -2f)); }
    }

    /// <summary>
    /// 1 down to 0, arriving at 0 slowly.
    /// </summary>
    public static AnimationCurve EaseOutDown
    {
        get { return new AnimationCurve(new Keyframe(0f, 1f, -2f, -2f), new Keyframe(1f, 0f, 0f, 0f)); }
    }

    /// <summary>
    /// 0 to 1 within the first tenth, then 1.
    /// </summary>
    public static AnimationCurve QuickIn
    {
        get { return new AnimationCurve(new Keyframe(0f, 0f, 10f, 10f), new Keyframe(0.1f, 1f, 10f, 0f), new Keyframe(1f, 1f, 0f, 0f)); }
    }

    public static AnimationCurve ONE
    {
        get { return AnimationCurve.Linear(0f, 1f, 1f, 1f); }
    }

    public static AnimationCurve ZERO
    {
        get { return AnimationCurve.Linear(0f, 0f, 1f, 0f); }
    }

    /// <summary>
    /// The times of the first and last keys.
    /// </summary>
    public static FloatRange Range(AnimationCurve curve)
    {
        return new FloatRange(curve[0].time, curve[curve.length - 1].time);
    }

    /// <summary>
    /// Time from the first key to the last.
    /// </summary>
    public static float Duration(this AnimationCurve curve)
    {
        return Range(curve).Range;
    }

    /// <summary>
    /// The first of steps + 1 evenly spaced sample times whose value is at or above value; the end
    /// of the curve if none is.
    /// </summary>
    public static float EstimateFirstTimeAboveValue(AnimationCurve curve, float value, int steps)
    {
        FloatRange range = Range(curve);
        for (int i = 0; i <= steps; i++)
        {
            float time = range.GetValue((float)i / steps);
            if (curve.Evaluate(time) >= value)
            {
                return time;
            }
        }
        return range.to;
    }

    /// <summary>
    /// The last of steps + 1 evenly spaced sample times whose value is at or above value; the start
    /// of the curve if none is.
    /// </summary>
    public static float EstimateLastTimeAboveValue(AnimationCurve curve, float value, int steps)
    {
        FloatRange range = Range(curve);
        for (int i = steps; i >= 0; i--)
        {
            float time = range.GetValue((float)i / steps);
            if (curve.Evaluate(time) >= value)
            {
                return time;
            }
        }
        return range.from;
    }

    /// <summary>
    /// The part of the curve between two times, with keys at both ends.
    /// </summary>
    public static AnimationCurve GetSubCurve(AnimationCurve curve, float fromTime, float toTime)
    {
        var keys = new List<Keyframe>();
        keys.Add(KeyAt(curve, fromTime));
        foreach (Keyframe key in curve.keys)
        {
            if (key.time > fromTime && key.time < toTime)
            {
                keys.Add(key);
            }
        }
        keys.Add(KeyAt(curve, toTime));
        return new AnimationCurve(keys.ToArray());
    }

    /// <summary>
    /// The curve scaled so that it runs from time 0 to 1 and from value 0 at its first key to 1 at
    /// its last; a curve whose ends have the same value keeps its values.
    /// </summary>
    public static AnimationCurve GetAsNormalizedCurve(AnimationCurve curve)
    {
        Keyframe first = curve[0];
        Keyframe last = curve[curve.length - 1];
        float duration = last.time - first.time;
        float rise = last.value - first.value;
        float valueScale = rise != 0f ? 1f / rise : 1f;
        float valueOffset = rise != 0f ? first.value : 0f;
        float timeScale = duration != 0f ? 1f / duration : 1f;

        var keys = new Keyframe[curve.length];
        for (int i = 0; i < keys.Length; i++)
        {
            Keyframe key = curve[i];
            // Tangents are slopes, so they scale by the value scale over the time scale.
            float slopeScale = valueScale / timeScale;
            keys[i] = new Keyframe((key.time - first.time) * timeScale, (key.value - valueOffset) * valueScale, key.inTangent * slopeScale, key.outTangent * slopeScale);
        }
        return new AnimationCurve(keys);
    }

    /// <summary>
    /// For a curve that only rises: a curve giving the time at which it reaches a value, built
    /// from samples + 1 evenly spaced samples joined by straight lines.
    /// </summary>
    public static AnimationCurve GetInverseOfPositiveCurve(this AnimationCurve curve, int samples = 10)
    {
        FloatRange range = Range(curve);
        var points = new List<Vector2>();
        for (int i = 0; i <= samples; i++)
        {
            float time = range.GetValue((float)i / samples);
            float value = curve.Evaluate(time);
            // A flat stretch has no inverse; only samples that rise are kept.
            if (points.Count == 0 || value > points[points.Count - 1].x)
            {
                points.Add(new Vector2(value, time));
            }
        }

        var keys = new Keyframe[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            float inSlope = i > 0 ? Slope(points[i - 1], points[i]) : 0f;
            float outSlope = i < points.Count - 1 ? Slope(points[i], points[i + 1]) : inSlope;
            keys[i] = new Keyframe(points[i].x, points[i].y, i > 0 ? inSlope : outSlope, outSlope);
        }
        return new AnimationCurve(keys);
    }

    static float Slope(Vector2 a, Vector2 b)
    {
        return (b.y - a.y) / (b.x - a.x);
    }

    /// <summary>
    /// A key at the given time with the curve's value and slope there.
    /// </summary>
    static Keyframe KeyAt(AnimationCurve curve, float time)
    {
        const float h = 0.0001f;
        float slope = (curve.Evaluate(time + h) - curve.Evaluate(time - h)) / (2f * h);
        return new Keyframe(time, curve.Evaluate(time), slope, slope);
    }
}
