/*
 * Attribute usable on any target; both constructors forward their arguments unchanged to the base
 * attribute.
 */
using System;

[AttributeUsage (AttributeTargets.All)]
public class TimeRangeAttribute : TimeSliderAttribute {
	public TimeRangeAttribute (TimeType timeType) : base (timeType)
	{

	}

	public TimeRangeAttribute (float minSeconds, float maxSeconds) : base (minSeconds, maxSeconds)
	{
	}
}
