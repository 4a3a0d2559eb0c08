/*
 * Stage direction whose initial period starts at time 0 at its spline position with the
 * controller's starting speed. It yields a next period only after a locomotion period that ends on
 * an animation with a root-motion curve.
 */
using UnityEngine;

public class StageTimeTransition : StageTimeDirection
{
    [CharacterAnimationPair(CharacterAnimationType.TransitionAction)]
    public CharacterActionAnimationPair animId;

    public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
    {
        return new StageTimePeriod(0f, splinePosition, controller.GetStartingSpeed(), controller.startingSpeed) { direction = this };
    }

    protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previousPeriod, StageTimeObjectController controller)
    {
        StageTimePeriod current = previousPeriod.Current;

        if (current.direction != null && current.direction is LocomotionDirection
            && current.final.animationIdentifier != 0)
        {
            //check should use special animation
            //grab speed from root motion
            CharacterData.AnimationData cAnim = controller.character.data.GetAnimation(current.final.animationIdentifier);
            // That next period follows the root-motion curve, lasts the clip length, moves by the
            // animation's movement distance and ends at the speed the previous period began with;
            // starting at 10 with a 1.5 s clip, it ends at 11.5.
            if (cAnim.useRootMotionCurve)
            {
                //set animation time to end of clip length
                StageTimePeriod nextPeriod = previousPeriod.InitNextPeriod();

                nextPeriod.rootMotionOverride = cAnim.rootMotionCurve;

                nextPeriod.final.time = nextPeriod.initial.time + cAnim.clipLength;
                nextPeriod.final.offset = nextPeriod.initial.offset + cAnim.movementDistance;

                nextPeriod.final.speed = current.initial.speed;

                return nextPeriod;
            }
        }
        // A default period means no next period.
        return default(StageTimePeriod);
    }
}
