using System;

/// <summary>
/// A float that eases to a new target over a set time when Update is called, and reads as a plain
/// float. Example: at 1, SetTarget(0.5, 0.2) then 0.1s of updates reads 0.75.
/// </summary>
[Serializable]
public struct SmoothLerpValue
{
    private float value;
    private float from;
    private float target;
    private float duration;
    private float timer;

    public SmoothLerpValue(float value) : this()
    {
        ForceSetValue(value);
    }

    public static implicit operator SmoothLerpValue(float value)
    {
        return new SmoothLerpValue(value);
    }

    public static implicit operator float(SmoothLerpValue smoothValue)
    {
        return smoothValue.value;
    }

    /// <summary>
    /// Jumps straight to the value and drops any ease in progress.
    /// </summary>
    public void ForceSetValue(float newValue)
    {
        value = newValue;
        target = newValue;
        duration = 0f;
    }

    /// <summary>
    /// Starts a new ease from wherever the value is now; a time of zero or less jumps at once.
    /// </summary>
    public void SetTarget(float newTarget, float lerpTime)
    {
        if (lerpTime <= 0f)
        {
            ForceSetValue(newTarget);
            return;
        }
        from = value;
        target = newTarget;
        duration = lerpTime;
        timer = 0f;
    }

    public void Update(float deltaTime)
    {
        if (timer < duration)
        {
            timer = Math.Min(duration, timer + deltaTime);
            float t = timer / duration;
            value = from + (target - from) * t;
        }
        else
        {
            value = target;
        }
    }
}
