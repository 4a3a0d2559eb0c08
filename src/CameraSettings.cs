/*
 * Holds one set of camera tuning values and the arithmetic used to combine them. Lerp blends two
 * sets, Add and Multiply let a set act as an offset or a scaled offset, and Default gives the
 * starting values. The CircularLerping flags are not numbers, so each operation ORs or keeps them
 * rather than blending them. CameraControllerSettings chains assets with Add, and
 * CameraNoiseMovement reads the noise fields.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public struct CameraSettings
{
    /// <summary>
    /// Endpoints return an input unchanged, flags included. In between, every numeric field is
    /// lerped and the flags are ORed, so any blend strictly between the ends carries the union of
    /// both flag sets. Example: field of view 30 to 60 at 0.5 gives 45.
    /// </summary>
    static public CameraSettings Lerp(CameraSettings thiz, CameraSettings other, float lerpAmount)
    {
        // float.Epsilon is the smallest positive float, so this catches zero and negative amounts.
        if (lerpAmount <= float.Epsilon)
            return thiz;

        if (lerpAmount >= 1f)
            return other;

        return new CameraSettings()
        {
            axesDampSeconds = Mathf.Lerp(thiz.axesDampSeconds, other.axesDampSeconds, lerpAmount),
            rotationSpeedLimit = Mathf.Lerp(thiz.rotationSpeedLimit, other.rotationSpeedLimit, lerpAmount),
            trackingPosDampSeconds = Mathf.Lerp(thiz.trackingPosDampSeconds, other.trackingPosDampSeconds, lerpAmount),

            pivotPitch = Mathf.Lerp(thiz.pivotPitch, other.pivotPitch, lerpAmount),
            pivotRoll = Mathf.Lerp(thiz.pivotRoll, other.pivotRoll, lerpAmount),
            cameraFieldOfView = Mathf.Lerp(thiz.cameraFieldOfView, other.cameraFieldOfView, lerpAmount),

            baseCameraDistance = Mathf.Lerp(thiz.baseCameraDistance, other.baseCameraDistance, lerpAmount),
            nearClipDistanceRatio = Mathf.Lerp(thiz.nearClipDistanceRatio, other.nearClipDistanceRatio, lerpAmount),
            baseCameraLateralOffset = Mathf.Lerp(thiz.baseCameraLateralOffset, other.baseCameraLateralOffset, lerpAmount),
            baseCameraVerticalOffset = Mathf.Lerp(thiz.baseCameraVerticalOffset, other.baseCameraVerticalOffset, lerpAmount),

            basePivotYaw = Mathf.Lerp(thiz.basePivotYaw, other.basePivotYaw, lerpAmount),
            minMaxDistanceFromYaw = FloatRange.Lerp(thiz.minMaxDistanceFromYaw, other.minMaxDistanceFromYaw, lerpAmount),

            bokehFocusOffset = Mathf.Lerp(thiz.bokehFocusOffset, other.bokehFocusOffset, lerpAmount),
            bokehFStop = Mathf.Lerp(thiz.bokehFStop, other.bokehFStop, lerpAmount),
            bokehFocalLength = Mathf.Lerp(thiz.bokehFocalLength, other.bokehFocalLength, lerpAmount),

            audioDistFromTarget = Mathf.Lerp(thiz.audioDistFromTarget, other.audioDistFromTarget, lerpAmount),


            noiseStrength       = Mathf.Lerp( thiz.noiseStrength        , other.noiseStrength       , lerpAmount  ),
            noiseWanderRate     = Mathf.Lerp( thiz.noiseWanderRate      , other.noiseWanderRate     , lerpAmount  ),
            noiseTranslation    = Vector3.Lerp(thiz.noiseTranslation, other.noiseTranslation, lerpAmount),
            noiseRotationAmount = Vector3.Lerp(thiz.noiseRotationAmount, other.noiseRotationAmount, lerpAmount),

            lookAtLerpSpeed = Mathf.Lerp(thiz.lookAtLerpSpeed, other.lookAtLerpSpeed, lerpAmount),
            lookAtStrengthPitch = Mathf.Lerp(thiz.lookAtStrengthPitch, other.lookAtStrengthPitch, lerpAmount),
            lookAtStrengthYaw = Mathf.Lerp(thiz.lookAtStrengthYaw, other.lookAtStrengthYaw, lerpAmount),
            lookAtMaxPitch = Mathf.Lerp(thiz.lookAtMaxPitch, other.lookAtMaxPitch, lerpAmount),
            lookAtMaxYaw = Mathf.Lerp(thiz.lookAtMaxYaw, other.lookAtMaxYaw, lerpAmount),

            pitchModRange = FloatRange.Lerp(thiz.pitchModRange, other.pitchModRange, lerpAmount),
            yawModRange = FloatRange.Lerp(thiz.yawModRange, other.yawModRange, lerpAmount),
            zoomModRange = FloatRange.Lerp(thiz.zoomModRange, other.zoomModRange, lerpAmount),

            dontRenderBehindDistanceOffsetFrom15 = Mathf.Lerp(thiz.dontRenderBehindDistanceOffsetFrom15, other.dontRenderBehindDistanceOffsetFrom15, lerpAmount),

            circularLerping = thiz.circularLerping | other.circularLerping
        };
    }


    /// <summary>
    /// Instance form of the static Add, with this as the base.
    /// </summary>
    public CameraSettings Add(CameraSettings other)
    {
        return Add(this, other);
    }

    /// <summary>
    /// Sums every numeric field, so a set used as an offset should hold zeros wherever it changes
    /// nothing; adding Default to itself would give a field of view of 60. nearClipDistanceRatio
    /// instead takes the larger value, so 0.01 and 0.02 give 0.02, and the flags are ORed.
    /// </summary>
    static public CameraSettings Add(CameraSettings thiz, CameraSettings other)
    {
        return new CameraSettings()
        {
            axesDampSeconds = thiz.axesDampSeconds + other.axesDampSeconds,
            rotationSpeedLimit = thiz.rotationSpeedLimit + other.rotationSpeedLimit,
            trackingPosDampSeconds = thiz.trackingPosDampSeconds + other.trackingPosDampSeconds,

            pivotPitch = thiz.pivotPitch + other.pivotPitch,
            pivotRoll = thiz.pivotRoll + other.pivotRoll,
            cameraFieldOfView = thiz.cameraFieldOfView + other.cameraFieldOfView,

            baseCameraDistance = thiz.baseCameraDistance + other.baseCameraDistance,
            nearClipDistanceRatio = Mathf.Max(thiz.nearClipDistanceRatio, other.nearClipDistanceRatio),
            baseCameraLateralOffset = thiz.baseCameraLateralOffset + other.baseCameraLateralOffset,
            baseCameraVerticalOffset = thiz.baseCameraVerticalOffset + other.baseCameraVerticalOffset,

            basePivotYaw = thiz.basePivotYaw + other.basePivotYaw,
            minMaxDistanceFromYaw = FloatRange.Add(thiz.minMaxDistanceFromYaw, other.minMaxDistanceFromYaw),

            bokehFocusOffset = thiz.bokehFocusOffset + other.bokehFocusOffset,
            bokehFStop = thiz.bokehFStop + other.bokehFStop,
            bokehFocalLength = thiz.bokehFocalLength + other.bokehFocalLength,

            audioDistFromTarget = thiz.audioDistFromTarget + other.audioDistFromTarget,

            noiseStrength = thiz.noiseStrength + other.noiseStrength,
            noiseWanderRate = thiz.noiseWanderRate + other.noiseWanderRate,
            noiseTranslation = thiz.noiseTranslation + other.noiseTranslation,
            noiseRotationAmount = thiz.noiseRotationAmount + other.noiseRotationAmount,

            lookAtLerpSpeed = thiz.lookAtLerpSpeed + other.lookAtLerpSpeed,
            lookAtStrengthPitch = thiz.lookAtStrengthPitch + other.lookAtStrengthPitch,
            lookAtStrengthYaw = thiz.lookAtStrengthYaw + other.lookAtStrengthYaw,
            lookAtMaxPitch = thiz.lookAtMaxPitch + other.lookAtMaxPitch,
            lookAtMaxYaw = thiz.lookAtMaxYaw + other.lookAtMaxYaw,

            pitchModRange = FloatRange.Add(thiz.pitchModRange, other.pitchModRange),
            yawModRange = FloatRange.Add(thiz.yawModRange, other.yawModRange),
            zoomModRange = FloatRange.Add(thiz.zoomModRange, other.zoomModRange),

            dontRenderBehindDistanceOffsetFrom15 = thiz.dontRenderBehindDistanceOffsetFrom15 + other.dontRenderBehindDistanceOffsetFrom15,

            circularLerping = thiz.circularLerping | other.circularLerping
        };
    }

    /// <summary>
    /// Scales other before adding: a field-of-view offset of 10 at multiplier 0.5 added to 30 gives
    /// 35. Because Add keeps the larger near-clip ratio, a scaled ratio only counts when it exceeds
    /// the base one.
    /// </summary>
    static public CameraSettings AddWeighted(CameraSettings thiz, CameraSettings other, float multiplier)
    {
        return Add(thiz, Multiply(other, multiplier));
    }

    /// <summary>
    /// Scales every numeric field, the FloatRange fields through that type's own multiply, and
    /// keeps thiz's flags unchanged.
    /// </summary>
    static public CameraSettings Multiply(CameraSettings thiz, float other)
    {
        return new CameraSettings()
        {
            axesDampSeconds = thiz.axesDampSeconds * other,
            rotationSpeedLimit = thiz.rotationSpeedLimit * other,
            trackingPosDampSeconds = thiz.trackingPosDampSeconds * other,

            pivotPitch = thiz.pivotPitch * other,
            pivotRoll = thiz.pivotRoll * other,
            cameraFieldOfView = thiz.cameraFieldOfView * other,

            baseCameraDistance = thiz.baseCameraDistance * other,
            nearClipDistanceRatio = thiz.nearClipDistanceRatio * other,
            baseCameraLateralOffset = thiz.baseCameraLateralOffset * other,
            baseCameraVerticalOffset = thiz.baseCameraVerticalOffset * other,

            basePivotYaw = thiz.basePivotYaw * other,
            minMaxDistanceFromYaw = thiz.minMaxDistanceFromYaw * other,

            bokehFocusOffset = thiz.bokehFocusOffset * other,
            bokehFStop = thiz.bokehFStop * other,
            bokehFocalLength = thiz.bokehFocalLength * other,

            audioDistFromTarget = thiz.audioDistFromTarget * other,

            noiseStrength = thiz.noiseStrength * other,
            noiseWanderRate = thiz.noiseWanderRate * other,
            noiseTranslation = thiz.noiseTranslation * other,
            noiseRotationAmount = thiz.noiseRotationAmount * other,

            lookAtLerpSpeed = thiz.lookAtLerpSpeed * other,
            lookAtStrengthPitch = thiz.lookAtStrengthPitch * other,
           lookAtStrengthYaw = thiz.lookAtStrengthYaw * other,
            lookAtMaxPitch = thiz.lookAtMaxPitch * other,
            lookAtMaxYaw = thiz.lookAtMaxYaw * other,

            pitchModRange = thiz.pitchModRange * other,
            yawModRange = thiz.yawModRange * other,
            zoomModRange = thiz.zoomModRange* other,

            dontRenderBehindDistanceOffsetFrom15 = thiz.dontRenderBehindDistanceOffsetFrom15 * other,
            
            circularLerping = thiz.circularLerping
        };
    }

    /// <summary>
    /// Builds a new value on each read. Its distance range of 5 to 100 matches the fallback
    /// CameraControllerSettings writes into an unset root asset, and noiseStrength 0 leaves noise
    /// off.
    /// </summary>
    static public CameraSettings Default
    {
        get
        {
            return new CameraSettings()
            {
                axesDampSeconds = 1f,
                rotationSpeedLimit = 100f,
                trackingPosDampSeconds = 0.125f,

                pivotPitch = -8f,
                pivotRoll = 0f,
                cameraFieldOfView = 30,

                baseCameraDistance = 30f,
                nearClipDistanceRatio = 0.01f,

                baseCameraLateralOffset = 0,
                baseCameraVerticalOffset = 0,

                basePivotYaw = 0,
                minMaxDistanceFromYaw = new FloatRange(5f, 100f),

                bokehFocusOffset = 0,
                bokehFStop = 3f,
                bokehFocalLength = 0.05f,

                audioDistFromTarget = 5,

                noiseStrength = 0f,
                noiseWanderRate = 0.1f,
                noiseTranslation = Vector3.one,
                noiseRotationAmount = new Vector3(30, 0, 10),

                lookAtLerpSpeed = 12f,
                lookAtStrengthYaw = 0f,
                lookAtStrengthPitch = 0f,
                lookAtMaxPitch = 25,
                lookAtMaxYaw = 20,

                pitchModRange = new FloatRange(0f, 0f),
                yawModRange = new FloatRange(0f, 0f),
                zoomModRange = new FloatRange(0f, 0f),

                dontRenderBehindDistanceOffsetFrom15 = 0f,

                circularLerping = CircularLerping.NONE
            };
        }
    }

    /// <summary>
    /// CameraController's snap sets both damping times to 0 and rotationSpeedLimit to 10000 so the
    /// camera jumps.
    /// </summary>
    [Header("--- Damping:")]
    public float axesDampSeconds;
    public float rotationSpeedLimit;
    public float trackingPosDampSeconds;

    [Header("--- 7 Axes:")]
    public float pivotPitch;
    public float pivotRoll;
    public float cameraFieldOfView;

    public float baseCameraDistance;
    /// <summary>
    /// The one numeric field that Add combines by maximum instead of by sum.
    /// </summary>
    public float nearClipDistanceRatio;
    public float baseCameraLateralOffset;
    public float baseCameraVerticalOffset;

    public float basePivotYaw;
    /// <summary>
    /// Blended and summed through FloatRange's own Lerp and Add.
    /// </summary>
    public FloatRange minMaxDistanceFromYaw;

    [Header("--- F Stop:")]
    public float bokehFocusOffset;
    public float bokehFStop;
    public float bokehFocalLength;

    [Header("--- Audio Listener")]
    public float audioDistFromTarget;

    /// <summary>
    /// Read by CameraNoiseMovement: strength scales the whole offset, wander rate scales how fast
    /// noise time advances, and the two vectors give per-axis amplitudes for position and rotation.
    /// </summary>
    [Header("--- Noise Wander:")]
    public float noiseStrength;
    public float noiseWanderRate;
    public Vector3 noiseTranslation;
    public Vector3 noiseRotationAmount;

    [Header("--- Look At:")]
    public float lookAtLerpSpeed;
    /// <summary>
    /// The Range limits only inspector input; Lerp, Add and Multiply can take the value outside 0
    /// to 1.
    /// </summary>
    [Range(0f, 1f)]
    public float lookAtStrengthPitch;
    [Range(0f, 1f)]
    public float lookAtStrengthYaw;
    public float lookAtMaxPitch;
    public float lookAtMaxYaw;

    [Header("--- Input Modifiers:")]
    public FloatRange pitchModRange;
    public FloatRange yawModRange;
    public FloatRange zoomModRange;
    
    [Header("--- Dont Render In Front Of Camera:")]
    public float dontRenderBehindDistanceOffsetFrom15;

    [CircularLerpingAttribute]
    public CircularLerping circularLerping;

    /// <summary>
    /// Combined as bit flags through the extension methods in CameraControllerSettingsUtils: bits 1
    /// and 2 pick the height ease, bits 5 and 6 the rotation ease, and bits 7 and 8 force the
    /// rotation direction.
    /// </summary>
    public enum CircularLerping
    {
        NONE = 0,

        HeightEaseIn = (1 << 1),
        HeightEaseOut = (1 << 2),
        HeightEaseInOut = HeightEaseIn | HeightEaseOut,
        /// <summary>
        /// Same value as HeightEaseInOut, so masking with either isolates both height bits.
        /// </summary>
        HeightMask = HeightEaseInOut,

        RotationEaseIn = (1 << 5),
        RotationEaseOut = (1 << 6),
        RotationEaseInOut = RotationEaseIn | RotationEaseOut,
        RotationMask = RotationEaseInOut,
        
        ForceRotForwards = (1 << 7),
        ForceRotBackwards = (1 << 8),
        ForceMask = ForceRotForwards | ForceRotBackwards,
        /// <summary>
        /// Alias with the same value as ForceMask.
        /// </summary>
        ForceAnyRotation = ForceMask,
    }
}
