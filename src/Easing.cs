using UnityEngine;

/// <summary>
/// Eased interpolation between two values.
/// </summary>
public static class Easing
{
    /// <summary>
    /// The value between from and to at t (0 to 1) along the given easing.
    /// </summary>
    public static float Ease(float from, float to, float t, EasingType type)
    {
        return Mathf.LerpUnclamped(from, to, Ease(t, type));
    }

    static float Ease(float t, EasingType type)
    {
        switch (type)
        {
            case EasingType.easeInOutQuad:
                // Speeds up over the first half and slows down over the second: 0.25 gives 0.125.
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default:
                return t;
        }
    }
}
