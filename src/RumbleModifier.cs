using UnityEngine;

/// <summary>
/// A shared rumble shape that a RumbleCurve adds on top of its own curve, read by playback time in
/// seconds.
/// </summary>
public class RumbleModifier : ScriptableObject
{
    public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    public float GetModifierAtTime(float playbackHead)
    {
        return curve.Evaluate(playbackHead);
    }
}
