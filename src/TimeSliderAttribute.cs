/*
 * Holds a min/max range for a time slider, set by one of three constructors: a sibling field name
 * with max left NaN, a TimeType's stage limits clamped to 0–120 seconds, or explicit seconds;
 * Range wraps the current pair in a FloatRange.
 */
using UnityEngine;

/// <summary>
/// Attribute to specify range with timeType
/// </summary>
[System.AttributeUsage(System.AttributeTargets.All)]

public class TimeSliderAttribute : PropertyAttribute
{
    public TimeType timeType;
    public string siblingMaxTimeAttribute;
    public TimeSliderAttribute(string siblingMaxTimeAttribute)
    {
        min = 0;
        max = float.NaN;
        this.siblingMaxTimeAttribute = siblingMaxTimeAttribute;
    }
    public TimeSliderAttribute(TimeType timeType)
    {
        this.timeType = timeType;
        var sttl = SingletonMonoBehaviour<StageTimeManager>.instance.GetStageTimeLimits(timeType);
        min = Mathf.Max(sttl.from, 0f);
        // Limits from -5 to 300 become 0 to 120; within those bounds the stage limits pass through
        // unchanged.
        max = Mathf.Min(120f, sttl.to);
    }

    public TimeSliderAttribute(float minSeconds, float maxSeconds)
    {
        min = minSeconds;
        max = maxSeconds;
    }

    public float min { get; private set; }
    public float max { get; private set; }
    public FloatRange Range { get { return new FloatRange(min, max); } }
}
