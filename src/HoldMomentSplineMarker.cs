/*
 * Spline marker that times how long a tracked controller stays in range, and counts only while the
 * game isn't paused, input isn't blocked and no constellation snapshot is resolving. While in
 * range, a hint amount rises along rampUpCurve and particles play. On leaving, the hint fades from
 * its last level along fadeCurve. When the accumulated time reaches holdDuration, the marker
 * raises the found event, fires the animator trigger, zeroes the hint and sets hasFound, and later
 * updates do nothing. Static events report entering, exiting, hint changes and the find.
 */
using UnityEngine;
using System;


public class HoldMomentSplineMarker : SplineMarker, IEditModeBehaviour
{
    public static event Action OnEnteredHoldMomentArea;
    public static event Action OnExitedHoldMomentArea;

    public static event Action<HoldMomentSplineMarker> OnFoundHoldMoment;

    public static event Action<float, float> OnHoldMomentHintAmountChanged;

    public ParticleAnimControl particleAnimControl;
    public Animator targetHoldObjectAnimator;

    [AnimatorParamater("targetHoldObjectAnimator", AnimatorControllerParameterType.Trigger, "found")]
    public int foundAnimationParam;
    [AnimatorParamater("targetHoldObjectAnimator", AnimatorControllerParameterType.Float, "hintAmount")]
    public int hintAmountParam;

    public float holdDuration = 3f;

    public AnimationCurve rampUpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve fadeCurve = AnimationCurve.Linear(0f, 1f, 0.2f, 0f);

    public StageTimeObjectController trackObject;

    public bool hasFound;

    private float hintAmount;

    private float timeSpentOnHold;
    private float timeSpentFading;
    private float startFadeValue;

    private bool constellationResolving;

    private void Awake()
    {
        GardenConstellation.OnSnapshotResolutionChanged += HandleOnSnapshotResolutionChanged;
    }

    private void OnDestroy()
    {
        GardenConstellation.OnSnapshotResolutionChanged -= HandleOnSnapshotResolutionChanged;
    }

    private void HandleOnSnapshotResolutionChanged(float resolution)
    {
        // Any positive resolution counts as resolving, which keeps the marker out of range.
        constellationResolving = resolution > 0;
    }

    public override void PlayMode_Initialise()
    {
        //nothing
    }

    public override void PlayMode_Update()
    {
        base.PlayMode_Update();
        if (!hasFound && trackObject != null)
        {
            bool inRange = IsInRange(trackObject.splineObject) && !constellationResolving && !GameStateManager.IsPaused && !InputManager.IsInputBlocked();

            float prevHintAmount = hintAmount;
            float fraction = 0;
            if (inRange)
            {
                timeSpentFading = 0;
                //in range
                if (timeSpentOnHold <= 0)
                {
                    //just began
                    OnEnteredHoldMomentArea.CallSafe();
                }

                // Unscaled delta time, so the hold keeps counting whatever Time.timeScale is.
                timeSpentOnHold += Time.unscaledDeltaTime;

                if(particleAnimControl != null)
                {
                    particleAnimControl.play = true;
                }

                if(holdDuration > 0)
                {
                    // With holdDuration 3, after 1.5 s the fraction is 0.5 and the default linear
                    // ramp gives a hint of 0.5; a duration of zero or less skips the curve and
                    // leaves the hint unchanged.
                    fraction = timeSpentOnHold / holdDuration;
                    hintAmount = rampUpCurve.Evaluate(fraction);
                }
            }
            else
            {
                //not in range
                if (timeSpentOnHold > 0)
                {
                    //just ended
                    OnExitedHoldMomentArea.CallSafe();
                }

                timeSpentOnHold = 0;

                if (timeSpentFading <= 0)
                {
                    // Captured on the first frame out of range, so the fade scales from the level
                    // reached; leaving at 0.5 with the default fade curve reaches 0 after 0.2 s.
                    startFadeValue = hintAmount;
                }

                timeSpentFading += Time.unscaledDeltaTime;

                if (particleAnimControl != null)
                {
                    particleAnimControl.play = false;
                }

                hintAmount = fadeCurve.Evaluate(timeSpentFading) * startFadeValue;
                // Out of range, the fraction sent to listeners is the faded hint itself.
                fraction = hintAmount;
            }

            if(prevHintAmount != hintAmount)
            {
                // Listeners hear only real changes, but the animator float is written every frame.
                OnHoldMomentHintAmountChanged.CallSafe(hintAmount, fraction);
            }

            AnimationUtils.SafeSetFloat(targetHoldObjectAnimator, hintAmountParam, hintAmount);

            // With holdDuration of zero or less this passes on the first update, even out of
            // range, because timeSpentOnHold is then 0.
            if (timeSpentOnHold >= holdDuration)
            {
                //trigger found
                OnFoundHoldMoment.CallSafe(this);
                //stop anim
                if(particleAnimControl != null)
                {
                    particleAnimControl.play = false;
                }

                //trigger animator
                AnimationUtils.SafeSetTrigger(targetHoldObjectAnimator, foundAnimationParam);

                AnimationUtils.SafeSetFloat(targetHoldObjectAnimator, hintAmountParam, 0);
                //mark as complete
                hasFound = true;
            } 
        }
    }
}
