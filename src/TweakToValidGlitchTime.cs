/*
 * Watches which side of this marker's spline position the controller is on. When the side changes,
 * it swaps which blockers are active and eases the glitch alternate time over the set duration to
 * the nearest valid marker for the new side. Start records the initial side so the first frame is
 * not a crossing, and any easing still running is stopped before a new one begins.
 */
using System.Collections;
using UnityEngine;

public class TweakToValidGlitchTime : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineMarker me;
    public StageTimeObjectController controllerToTest;
    public SplineMarker[] validBefore;
    public SplineMarker[] validAfter;

    public StageTimeBlocker[] blockBefore = new StageTimeBlocker[0];
    public StageTimeBlocker[] blockAfter = new StageTimeBlocker[0];

    public float duration = 1f;
    public EasingType easing = EasingType.easeInOutQuad;

    Coroutine activeRoutine;

    bool wasAfterPos;

    void Start()
    {
        wasAfterPos = SplineObjectUtils.IsAfterSplinePosition(controllerToTest, me.splinePosition);
        ActivateBlockers(blockBefore, !wasAfterPos);
        ActivateBlockers(blockAfter, wasAfterPos);
    }

    /// <summary>
    /// The first marker always replaces the starting guess; later ones only win when strictly
    /// closer. Example: current 4 with markers at 1 and 6 picks 6 (distance 2 against 3). If the
    /// nearest offset equals the current time, no easing runs.
    /// </summary>
    IEnumerator CrossingCoroutine(float currentTime, SplineMarker[] validTimes)
    {
        float bestTime = currentTime;
        float bestDelta = float.MaxValue;

        foreach (var combateTime in validTimes)
        {
            float delta = Mathf.Abs(combateTime.splineOffset - currentTime);
            if (delta < bestDelta)
            {
                bestTime = combateTime.splineOffset;
                bestDelta = delta;
            }
        }

        if (bestTime != currentTime)
        {

            float time = 0;
            // The ease factor is clamped to 1, and the exact target is set after the loop so the
            // final value lands on it.
            while (time < duration)
            {
                time += Time.deltaTime;

                StageTimeManager.SetTime(TimeType.AltTime_Glitch, Easing.Ease(currentTime, bestTime, Mathf.Clamp01(time / duration), easing));

                yield return null;
            }

            StageTimeManager.SetTime(TimeType.AltTime_Glitch, bestTime);
        }

        // Cleared on completion so Update sees that no easing is running.
        activeRoutine = null;
    }
    void Update()
    {
        bool isPosAfter = SplineObjectUtils.IsAfterSplinePosition(controllerToTest, me.splinePosition);

        if (wasAfterPos != isPosAfter)
        {
            if (activeRoutine != null)
            {
                StopCoroutine(activeRoutine);
            }

            float time = TimeTypeUtils.GetTime(TimeType.AltTime_Glitch);
            SplineMarker[] trgtTimes = isPosAfter ? validAfter : validBefore;

            wasAfterPos = isPosAfter;

            ActivateBlockers(blockBefore, !isPosAfter);
            ActivateBlockers(blockAfter, isPosAfter);

            // With no valid markers for the new side, the blockers still switch but the time is
            // left unchanged.
            if (trgtTimes.Length > 0)
            {
                activeRoutine = StartCoroutine(CrossingCoroutine(time, trgtTimes));
            }
        }
    }

    void ActivateBlockers(StageTimeBlocker[] blockers, bool active)
    {
        foreach (StageTimeBlocker blocker in blockers)
        {
            blocker.isActivated = active;
        }
    }
}
