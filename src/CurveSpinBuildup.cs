/*
 * Spins a transform about spinAxis by an angle in degrees that adds an optional scene-time curve
 * to a spin speed integrated every frame. The speed changes only when both spinUpWhenInRange and
 * controller are set. It builds up while the controller's spline object is strong enough at the
 * marker, otherwise falls by spinDownDecceleration, and is clamped to minMaxSpeed. The summed
 * angle is kept in resultValue and applied either outright or as a per-frame increment.
 */
using UnityEngine;

public class CurveSpinBuildup : MonoBehaviour, IConfigurableStartTime {
    [SerializeField]
    float startTime;

    [SerializeField]
    TimeType timeScale;

    public float StartTime {
        get { return startTime; }
        set { startTime = value; }
    }

    public TimeType TimeScale {
        get { return timeScale; }
        set { timeScale = value; }
    }

    public bool animateScenetimeRotation;

    [DisabledProperty("animateScenetimeRotation")]
    public AnimationCurve valueToApplyOverTime = AnimationCurve.Linear(0f, 0f, 1f, 360f);

    [DisabledProperty("animateScenetimeRotation")]
    public float duration = 1f;

    public StageTimeObjectController controller;
    public SplineMarker spinUpWhenInRange;
    public bool onlyInHotArea;
    public float spinUpAcceleration = 1f;
    public float spinDownDecceleration = -1f;
    public FloatRange minMaxSpeed = new FloatRange(0f, 360f);

    public bool multiplyAccelerationByCurve = true;
    public AnimationCurve accelerationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

    [ConstInEditor]
    public float resultValue;
    [ConstInEditor]
    public float currentSpeed;

    public Vector3 spinAxis = Vector3.up;

    float offsetRotation;

    float timeOn;

    public Transform transformToSpin;
    public bool applyAdditiveOnly;

    private void Update() {
        var overTimeOffset = 0f;
        if (animateScenetimeRotation) {
            var range = new FloatRange(startTime, startTime + duration);
            // The curve is sampled at the current time's place within
            // startTime..startTime+duration as given by GetParam, so this part of the angle is
            // absolute rather than accumulated.
            overTimeOffset = valueToApplyOverTime.Evaluate(range.GetParam(StageTimeManager.GetTime(TimeScale)));
        }

        if (spinUpWhenInRange != null && controller != null) {
            var strength = spinUpWhenInRange.GetStrengthOfObject(controller.splineObject);
            // Strength must exceed 1 when onlyInHotArea is set, else 0; with
            // multiplyAccelerationByCurve the acceleration is scaled by the excess, e.g. strength
            // 1.5 in hot-area mode gives half the curve-scaled acceleration.
            var hotAreaComparison = onlyInHotArea ? 1 : 0;

            var acceleration = spinDownDecceleration;
            bool isHotTemp = strength > hotAreaComparison;
            if (isHotTemp) {
                timeOn += Time.deltaTime;
                acceleration = accelerationCurve.Evaluate(timeOn) * spinUpAcceleration;
                if (multiplyAccelerationByCurve) {
                    acceleration *= strength - hotAreaComparison;
                }
            } else {
                // Leaving the area resets timeOn, so the acceleration curve starts again from 0 on
                // each entry.
                timeOn = 0;
            }

            currentSpeed += acceleration * Time.deltaTime;
            currentSpeed = minMaxSpeed.ClampValue(currentSpeed);
        }

        offsetRotation += currentSpeed * Time.deltaTime;

        var previousValue = resultValue;
        resultValue = overTimeOffset + offsetRotation;

        if (transformToSpin != null) {
            if(applyAdditiveOnly) {
                // Additive mode rotates by only this frame's change in resultValue, so any
                // rotation other code has set on the transform is kept.
                transformToSpin.localRotation = transformToSpin.localRotation * Quaternion.AngleAxis(resultValue - previousValue, spinAxis);
            } else {
                transformToSpin.localRotation = Quaternion.AngleAxis(resultValue, spinAxis);
            }
        }
    }
}
