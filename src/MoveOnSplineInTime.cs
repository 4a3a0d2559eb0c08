/*
 * Moves an object along a spline based on a time value. In edit mode, it bakes BAKED_TIME from the
 * sync marker's stage time plus the glitch marker's offset. It also resets the in and out
 * positions to 0 and the safe zone's spline length. A window of midDuration centred on BAKED_TIME
 * maps across the safe zone through midCurve. Before that window, inCurve approaches the zone over
 * inDuration; after it, outCurve leaves toward outSplinePosition over outDuration. After the
 * window ends, buoyancy strength follows falloutCurve.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoveOnSplineInTime : MonoBehaviour {
    [Header("SplineFlow")]
    [Infobox("When the object is in this safe area.. we blend using the MidCurve\nbefore the SafeArea is the InCurve\nafter the SafeArea is the OutCurve (And we falloff the bouyancy at this point)", InfoboxAttribute.MessageType.Info)]
    public SplineMarker safeZone;

    [Header("Bouyancy")]
    [DefaultBestChild]
    public FakeBouyancy bouyancyToLerpOff;


    [Header("Setup")]
    public StageTimeSyncMarker syncMarker;
    public SplineObject glitchTimeMarker;
    public float inSplinePosition;
    public float outSplinePosition;
    [TimeDisplay]
    public float BAKED_TIME;
    public SplineObject objectToMove;

    [Header("SplineFlow")]
    public AnimationCurve inCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float inDuration = 10;
    public AnimationCurve midCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float midDuration = 1;
    public AnimationCurve outCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float outDuration = 10;
    public AnimationCurve falloutCurve = AnimationCurveUtils.EaseInDown;
    public float falloutDuration = 2;

    public TimeType timeType = TimeType.AltTime_GlitchedOffset;

    private void Update() {
        if (!Application.isPlaying) {
            if (syncMarker != null && safeZone != null && glitchTimeMarker != null) {
                float stageTime = syncMarker.SafeGetStageTimeOfMarker();
                float glitchOffset = glitchTimeMarker.splineOffset;
                // The value is baked only in edit mode, so play mode uses the stored value.
                BAKED_TIME = stageTime + glitchOffset;
            }
            if (safeZone != null) {
                inSplinePosition = 0;
                outSplinePosition = safeZone.spline.Length;
            }
        }
        if (safeZone == null || objectToMove == null) {
            return;
        }

        float f = GetTargetSplineOffset(TimeTypeUtils.GetTime(timeType));
        objectToMove.splineOffset = f;

        if (bouyancyToLerpOff != null) {
            FloatRange lifesaveRange = GetCenterTimeRange();
            float placeInFalloff = TimeTypeUtils.GetTime(timeType) - lifesaveRange.to;
            // Before the window ends, the result is negative and clamps to 0. With falloutDuration
            // 2, one second past the window end samples the curve at 0.5.
            float falloffValue = falloutCurve.Evaluate(Mathf.Clamp01(placeInFalloff / falloutDuration));
            bouyancyToLerpOff.strength = falloffValue;
            // Buoyancy is disabled whenever the curve gives 0 or less.
            bouyancyToLerpOff.enabled = falloffValue > 0;
        }
    }

    private float GetTargetSplineOffset(float time) {
        FloatRange lifesaveRange = GetCenterTimeRange();
        if (lifesaveRange.Contains(time)) {
            float param = midCurve.Evaluate(lifesaveRange.GetParam(time));
            return safeZone.GetRange().GetValue(param);
        } else if (time < lifesaveRange.from) {
            float placeInZone = lifesaveRange.from - time;
            // With inDuration 10, a time 4 s before the window gives 1 − 0.4 = 0.6. At 10 s or
            // more before the window, the parameter is 0, which is inSplinePosition if the curve
            // starts at 0.
            float param = inCurve.Evaluate(1 - Mathf.Clamp01(placeInZone / inDuration));                
            return new FloatRange(inSplinePosition, safeZone.FromPosition().offset).GetValue(param);
        } else {
            // time > to
            float placeInZone = time - lifesaveRange.to;
            // The parameter grows from 0 at the window end to 1 after outDuration seconds and
            // holds there.
            float param = outCurve.Evaluate(Mathf.Clamp01(placeInZone / outDuration));
            return new FloatRange(safeZone.ToPosition().offset, outSplinePosition).GetValue(param);
        }
    }

    private FloatRange GetCenterTimeRange() {
        // With BAKED_TIME 30 and midDuration 1, the window is 29.5 to 30.5.
        return new FloatRange(-midDuration * 0.5f, midDuration * 0.5f) + BAKED_TIME;
    }
}
