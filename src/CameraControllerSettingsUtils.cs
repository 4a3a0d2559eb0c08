/*
 * Layers camera settings assets and decodes circular-lerping flags. A CameraControllerSettings
 * asset can name a base asset, and reading CameraSettings resolves that chain recursively, adding
 * each asset's own values on top of its base's resolved values, so a chain must not loop back on
 * itself. Extension methods on the CircularLerping flags answer whether forced rotation is on,
 * which direction it takes, and which easing curve to use for height and rotation.
 */
using System;
using UnityEngine;


/// <summary>
/// Marker with no data, placed on CameraSettings.circularLerping.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class CircularLerpingAttribute : PropertyAttribute { }

[CreateAssetMenu(fileName = "CameraControllerSettings", menuName = "Scriptable Object/Camera Controller Settings",
    order = 1)]
public class CameraControllerSettings : ScriptableObject
{
    public CameraControllerSettings baseSettings;
    [SerializeField] private CameraSettings cameraSettings = CameraSettings.Default;

    /// <summary>
    /// The asset's own values, without its base chain applied.
    /// </summary>
    public CameraSettings RawSettings
    {
        get { return cameraSettings; }
    }

    public CameraSettings AddTo(CameraSettings other)
    {
        return other.Add(cameraSettings);
    }

    public CameraSettings CameraSettings
    {
        get
        {
            // Root of the chain: an unset distance range is filled with 5 to 100 and written back
            // to the stored field.
            if (baseSettings == null)
            {
                if (cameraSettings.minMaxDistanceFromYaw == default(FloatRange))
                {
                    cameraSettings.minMaxDistanceFromYaw = new FloatRange(5f, 100f);
                }

                return cameraSettings;
            }
            else
            {
                // Example: base field of view 30 and own 5 resolve to 35, while the near clip
                // ratio takes the larger of the two instead of summing.
                return baseSettings.CameraSettings.Add(cameraSettings);
            }
        }
        set { cameraSettings = value; }
    }

    /// <summary>
    /// Blends the assets' own raw values, not their resolved chains.
    /// </summary>
    static public CameraSettings Lerp(CameraControllerSettings thiz, CameraControllerSettings other, float lerpAmount)
    {
        return CameraSettings.Lerp(thiz.cameraSettings, other.cameraSettings, lerpAmount);
    }
}

static public class CameraControllerSettingsUtils
{
    /// <summary>
    /// True when either force bit is set, including both at once.
    /// </summary>
    static public bool Enabled(this CameraSettings.CircularLerping flags)
    {
        return (flags & CameraSettings.CircularLerping.ForceMask) != 0;
    }

    /// <summary>
    /// For a multi-bit flag such as HeightEaseInOut, every one of its bits must be set.
    /// </summary>
    static public bool IsSet(this CameraSettings.CircularLerping flags, CameraSettings.CircularLerping flag)
    {
        return (flags & flag) == flag;
    }

    /// <summary>
    /// With both force bits set, ForceForwards and ForceBackwards are each false even though
    /// Enabled is true.
    /// </summary>
    static public bool ForceForwards(this CameraSettings.CircularLerping flags)
    {
        return (flags & CameraSettings.CircularLerping.ForceMask) == CameraSettings.CircularLerping.ForceRotForwards;
    }
    static public bool ForceBackwards(this CameraSettings.CircularLerping flags)
    {
        return (flags & CameraSettings.CircularLerping.ForceMask) == CameraSettings.CircularLerping.ForceRotBackwards;
    }

    static public float LerpHeight(this CameraSettings.CircularLerping flags, float ratio)
    {
        return flags.CircLerpHeightCurve().Evaluate(ratio);
    }
    static public float LerpRotation(this CameraSettings.CircularLerping flags, float ratio)
    {
        return flags.CircLerpRotationCurve().Evaluate(ratio);
    }

    static public AnimationCurve CircLerpHeightCurve(this CameraSettings.CircularLerping flags)
    {
        // Only the two height bits are compared: In alone, Out alone or both map to their curves,
        // and neither falls back to Linear.
        switch (flags & CameraSettings.CircularLerping.HeightEaseInOut)
        {
            case CameraSettings.CircularLerping.HeightEaseIn:
                return AnimationCurveUtils.EaseIn;
            case CameraSettings.CircularLerping.HeightEaseOut:
                return AnimationCurveUtils.EaseOut;
            case CameraSettings.CircularLerping.HeightEaseInOut:
                return AnimationCurveUtils.EaseInOut;
            default:
                return AnimationCurveUtils.Linear;
        }
    }

    static public AnimationCurve CircLerpRotationCurve(this CameraSettings.CircularLerping flags)
    {
        switch (flags & CameraSettings.CircularLerping.RotationEaseInOut)
        {
            case CameraSettings.CircularLerping.RotationEaseIn:
                return AnimationCurveUtils.EaseIn;
            case CameraSettings.CircularLerping.RotationEaseOut:
                return AnimationCurveUtils.EaseOut;
            case CameraSettings.CircularLerping.RotationEaseInOut:
                return AnimationCurveUtils.EaseInOut;
            default:
                return AnimationCurveUtils.Linear;
        }
    }
}
