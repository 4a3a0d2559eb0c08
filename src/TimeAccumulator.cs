/*
 * Sums how far a chosen time value has moved, in either direction, while it lies inside timeRange.
 * OnChanged gets the running total and the signed step. lastFrame holds the last time clamped to
 * the range, so leaving and re-entering counts only movement inside it.
 */
using UnityEngine;

public class TimeAccumulator : MonoBehaviour, IConfigurableStartTime
{
    public TimeType timeType;
    
    public FloatRange timeRange;

    public float lastFrame;

    public float accumulated;

    /// <summary>
    /// Moving the start keeps the range's length, e.g. 2..5 with start set to 10 becomes 10..13.
    /// </summary>
    public float StartTime {
        get { return timeRange.from; }
        set {
            var range = timeRange.Range;
            timeRange = new FloatRange(value, value + range);
        }
    }

    public TimeType TimeScale {
        get { return timeType; }
        set { timeType = value; }
    }

    void Start() {
        accumulated = 0f;
    }

    public bool IsInRange() {
        var currentTime = timeType.GetTime();
        return timeRange.Contains(currentTime);
    }

    public delegate void OnChangedDelegate(float amount, float delta);
    public event OnChangedDelegate OnChanged;

    public bool calculating = true;

    public void Update() {
        if (calculating) {
            var currentTimeValue = timeType.GetTime();

            // Changes under 0.00001 are ignored and leave lastFrame as it was.
            if (!MathUtils.Almost(currentTimeValue, lastFrame, 0.00001f)) {
                if (timeRange.Contains(currentTimeValue)) {
                    currentTimeValue = timeRange.ClampValue(currentTimeValue);
                    var deltaTime = currentTimeValue - lastFrame;
                    lastFrame = currentTimeValue;
                    accumulated += Mathf.Abs(deltaTime);
                    if (OnChanged != null) {
                        OnChanged(accumulated, deltaTime);
                    }
                } else {
                    // Outside the range lastFrame rests at the nearest edge, so going from 6 back
                    // to 4.8 in a 2..5 range counts 0.2.
                    lastFrame = timeRange.ClampValue(currentTimeValue);
                }
            }
        }
    }
}
