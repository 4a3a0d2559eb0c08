using UnityEngine;

/// <summary>
/// Game-wide tuning for scrubbing time: how fast full input moves stage time each way, how input is
/// smoothed, the elastic pull at time blockers and the camera pitch/pan smoothing. The field values
/// here are the settings the game runs with unless an asset replaces them.
/// </summary>
public class GlobalGameSettings : SingletonScriptableObject<GlobalGameSettings>
{
    public enum SmoothingType
    {
        NONE,
        Lerp,
        DampenedLerp
    }

    /// <summary>Stage seconds per real second at full forward input.</summary>
    [Header("Input speed")]
    public float forwardInputSpeed = 1f;
    /// <summary>Stage seconds per real second at full backward input.</summary>
    public float backInputSpeed = 1.5f;
    public float forwardInputSpeedMultiplier = 1f;
    public float backInputSpeedMultiplier = 1f;
    /// <summary>Scrub speed multiplier while the debug speed button is held.</summary>
    public float HACK_TIME_SPEED = 4f;

    [Header("Smoothing")]
    public SmoothingType smoothingType = SmoothingType.DampenedLerp;
    /// <summary>Seconds the smoothed input takes to follow the stick; near 0 turns smoothing off.</summary>
    public float timeSmoothing = 0.15f;

    /// <summary>Pull back by how far past a blocker time is (0 to 1), with no input.</summary>
    [Header("Blockers")]
    public AnimationCurve timeFadeout = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>Pull back by how far past a blocker time is (0 to 1), while pushing into it.</summary>
    public AnimationCurve timePushBack = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Camera")]
    public float inputPitchSmoothOnTime = 0.2f;
    public float inputPitchSmoothOffTime = 0.3f;
    public float inputPanSmoothOnTime = 0.2f;
    public float inputPanSmoothOffTime = 0.3f;

    [Header("Demo")]
    public bool DoPauseTimeout = false;

    /// <summary>
    /// Turns a signed input (-1 to 1, or a force) into a stage-time speed: positive values use the
    /// forward speed, negative ones the backward speed, each with its multiplier.
    /// </summary>
    public float GetInputSpeedForDirection(float direction)
    {
        if (direction >= 0f)
        {
            return direction * forwardInputSpeed * forwardInputSpeedMultiplier;
        }
        return direction * backInputSpeed * backInputSpeedMultiplier;
    }
}
