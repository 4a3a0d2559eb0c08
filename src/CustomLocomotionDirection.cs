/*
 * Builds a fixed chain of stage-time periods for one direction: an approach to the direction's
 * offset, a blend into the action locomotion clip, the body of that clip, a blend out of it, and a
 * leave period. InternalGenerateNextPeriod picks the step from GetPeriodIndex on the previous
 * pointer. Each generator starts from previous.InitNextPeriod(), so a new period begins exactly
 * where the previous one ended. Speeds come from the spline object's movementSpeedValues, indexed
 * by the three movement indexes. Offsets during the animation steps come from the clip's
 * movementDistance, shaped by its root-motion curve when one exists.
 */
using UnityEngine;

public class CustomLocomotionDirection : StageTimeDirection
{
	// values set manually for indexes before actual movement.
	// NOTE THAT: these assume that the defined animation is available in approach,
	// and that it has the animation identifier value the same as the movementSpeedAnimIndex
	[MovementSpeedIndex]
	public int approachMovementIndex = 1;
	// values set manually for indexes after actual movement.
	// NOTE THAT: these assume that the defined animation is available in exit,
	// and that it has the animation identifier value the same as the movementSpeedAnimIndex
	[MovementSpeedIndex]
	public int exitMovementIndex = 1;
	// values set manually for animations during actual movement.
	[MovementSpeedIndex]
	public int actionMovementIndex = 1;

	/// <summary>
	/// Seconds cut from the start and end of the action clip. The middle period lasts clipLength
	/// minus both, so their sum must stay below clipLength; for example 0.08 + 0.08 on a 1.0 s clip
	/// leaves 0.84 s.
	/// </summary>
	public float blendInTime = 0.08f;
	public float blendOutTime = 0.08f;

	/// <summary>
	/// Returns the unscaled speed stored for that index; the index must lie inside
	/// movementSpeedValues or the array access throws.
	/// </summary>
	private float CalculateSpeedForSplineObject( SplineObject splineObject, int movementSpeedIndex )
	{
		return splineObject.data.movementSpeedValues[movementSpeedIndex];
	}

	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		// Zero-length period at time 0 that already carries the action speed and index, so the
		// following periods inherit them through InitNextPeriod.
		return new StageTimePeriod( 0.0f, splinePosition,
			controller.splineObject.data.movementSpeedValues[actionMovementIndex], actionMovementIndex )
		{
			direction = this
		};
	}

	protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		// Index 4 (exit) and anything beyond both produce a leaving period.
		switch ( GetPeriodIndex( previous ) )
		{
			case 0: // approach
			{
				return GenerateApproachPeriod( previous, controller );
			}
			case 1: // IN
			{
				return GenerateLocomotionPeriodIn( previous, controller, blendInTime );
			}
			case 2: // movement
			{
				return GenerateLocomotionPeriod( previous, controller );
			}
			case 3: // OUT
			{
				return GenerateLocomotionPeriodOut( previous, controller, blendOutTime );
			}
			case 4: // exit
			{
				return GenerateLeavingPeriod( previous, controller );
			}
			default: // leave
			{
				return GenerateLeavingPeriod( previous, controller );
			}
		}
	}

	private StageTimePeriod GenerateApproachPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		// The approach keeps the previous final speed as its initial speed, so its duration uses
		// the average of that speed and the approach speed. For example, going from offset 2 at
		// speed 1 to offset 6 at approach speed 3 takes 4 / 2 = 2 s.
		StageTimePeriod result = previous.InitNextPeriod();

		result.final.offset = splineOffset;
		result.final.speed = CalculateSpeedForSplineObject( controller.splineObject, approachMovementIndex );
		result.final.movementSpeedIndex = approachMovementIndex;
		result.final.time = result.initial.time + result.CalculateDuration();
		result.direction = this;

		return result;
	}

	private StageTimePeriod GenerateLeavingPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod result = previous.InitNextPeriod();
		StageTimePeriod pp     = previous.Current;

		// The target is measured from the previous period's start, not its end. If that period
		// already ran past leaveDistance, the result moves backwards; this is logged but the
		// period is still returned.
		result.final.offset = pp.initial.offset + leaveDistance;
		if ( result.final.offset < result.initial.offset )
		{
			Debug.LogErrorFormat("Stagetime period goes backwards!:{0}", result.ToString( controller ) );
		}
		// Speed and index come from the period before this direction's periods, or from the
		// controller's starting speed when there is none.
		StageTimePeriod lastActionPeriod = GetPreviousPeriodBeforeThis( previous );

		// artificially match speed to approach/exit speed to avoid weird off-nominal slow or super fast walking
		if ( !lastActionPeriod.IsNullOrDefault() )
		{
			result.final.speed = lastActionPeriod.final.speed;
			result.final.movementSpeedIndex = lastActionPeriod.final.movementSpeedIndex;
		}
		else
		{
			result.final.speed = controller.GetStartingSpeed();
			result.final.movementSpeedIndex = controller.startingSpeed;
		}
		result.final.time = result.initial.time + result.CalculateDuration();
		// A null direction marks this period as no longer generated by this direction.
		result.direction = null;

		return result;
	}

	private StageTimePeriod GenerateLocomotionPeriodIn(PeriodPointer previous, StageTimeObjectController controller, float blendInTime)
	{
		// The movement index is mapped to an animation identifier before the clip data is looked
		// up.
		int movementSpeedAnimIndex = controller.character.data.MapMovementSpeedToAnimationIdentifier( actionMovementIndex );
		CharacterData.AnimationData animData = controller.character.data.GetAnimation( movementSpeedAnimIndex );
		StageTimePeriod result = previous.InitNextPeriod();
		result.final.movementSpeedIndex = actionMovementIndex;
		result.final.animationIdentifier = animData.identifier;
		result.final.time = result.initial.time + blendInTime;

		// Fraction of the clip covered by the blend; for example 0.08 s of a 0.8 s clip is 0.1.
		float ratio = blendInTime / animData.clipLength;

		if ( animData.rootMotionCurve != null )
		{
			float evaluatedCurvedOffsetRatio = animData.rootMotionCurve.Evaluate( ratio ) * animData.movementDistance;

			result.final.offset = result.initial.offset +  evaluatedCurvedOffsetRatio;
			// The cached curve covers the clip from 0 to ratio, so position during this period
			// follows only that slice.
			result.rootMotionOverride = controller.character.data.GetCachedCurveData( movementSpeedAnimIndex, 0.0f, ratio );
		}
		else
		{
			result.final.offset = result.initial.offset + (animData.movementDistance / animData.clipLength) * blendInTime;
		}

		// Speed stays 0 when duration is zero, which avoids dividing by zero.
		result.final.speed = 0.0f;
		if (result.duration > 0.0f)
		{
		    // assume some sort of linearity to times...
		    result.final.speed = 2 * (result.distance / result.duration) - result.initial.speed;
		}
		// Ends the loop time at the blend ratio so the middle period resumes the clip at the same
		// phase.
		result.final.animationMovementLoopTime = ratio;
		result.direction = this;

		return result;
	}

	/// <summary>
	/// Covers the clip from the blend-in ratio to 1 minus the blend-out ratio and keeps the speed
	/// constant across that span.
	/// </summary>
	private StageTimePeriod GenerateLocomotionPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		int movementSpeedAnimIndex = controller.character.data.MapMovementSpeedToAnimationIdentifier( actionMovementIndex );
		CharacterData.AnimationData animData = controller.character.data.GetAnimation( movementSpeedAnimIndex );
		StageTimePeriod result = previous.InitNextPeriod();
		result.initial.movementSpeedIndex = actionMovementIndex;
		result.initial.animationIdentifier = animData.identifier;
		result.initial.animationMovementLoopTime = blendInTime/animData.clipLength;

		result.final.movementSpeedIndex = actionMovementIndex;
		result.final.animationIdentifier = animData.identifier;
		result.final.animationMovementLoopTime = 1.0f - blendOutTime/animData.clipLength;
		result.final.time = result.initial.time + (animData.clipLength - ( blendInTime + blendOutTime ));

		if ( animData.useRootMotionCurve )
		{
			float storedInAnimationInTimeStageRatio = blendInTime / animData.clipLength;
			float storedInAnimationOutTimeStageRatio = 1.0f - (blendOutTime / animData.clipLength);
			float storedInAnimationInCurvedOffsetRatio = animData.rootMotionCurve.Evaluate( storedInAnimationInTimeStageRatio );
			float storedInAnimationOutCurvedOffsetRatio = animData.rootMotionCurve.Evaluate( storedInAnimationOutTimeStageRatio );
			result.rootMotionOverride = controller.character.data.GetCachedCurveData( movementSpeedAnimIndex, storedInAnimationInTimeStageRatio, storedInAnimationOutTimeStageRatio );

			// Offset is the curve's gain between the two ratios times movementDistance. For
			// example, a 2-unit clip with curve values 0.05 and 0.95 moves 1.8 units; over 0.84 s
			// that is about 2.14 per second.
			result.final.offset = result.initial.offset + ( storedInAnimationOutCurvedOffsetRatio - storedInAnimationInCurvedOffsetRatio )*animData.movementDistance;
			result.final.speed = result.duration > 0.0f ? result.distance / result.duration : 0.0f;
			// Initial speed is overwritten so the period has no acceleration.
			result.initial.speed = result.final.speed;
		}
		else
		{
			// Without the curve flag, the whole movementDistance is used together with the spline
			// speed for the action index.
			result.final.offset = result.initial.offset + ( animData.movementDistance );
			result.final.speed = CalculateSpeedForSplineObject( controller.splineObject, actionMovementIndex );
			result.initial.speed = result.final.speed;
		}
		result.direction = this;

		return result;
	}

	/// <summary>
	/// Covers the last blendTime of the clip and hands over to the exit speed.
	/// </summary>
	private StageTimePeriod GenerateLocomotionPeriodOut(PeriodPointer previous, StageTimeObjectController controller, float blendTime)
	{
		StageTimePeriod result   = previous.InitNextPeriod();
		int movementSpeedAnimIndex     = controller.character.data.MapMovementSpeedToAnimationIdentifier( actionMovementIndex );
		CharacterData.AnimationData animData = controller.character.data.GetAnimation( movementSpeedAnimIndex );
		float ratio = blendTime / animData.clipLength;
		result.final.time = result.initial.time + blendTime;
		if ( animData.rootMotionCurve != null )
		{
			// Distance left on the curve after 1 minus ratio, scaled by movementDistance.
			float absoluteOffset = (1.0f - animData.rootMotionCurve.Evaluate( 1.0f-ratio )) * animData.movementDistance;
			result.final.offset = result.initial.offset + absoluteOffset;
			result.rootMotionOverride = controller.character.data.GetCachedCurveData( movementSpeedAnimIndex, 1.0f - ratio, 1.0f );
		}
		else
		{
			result.final.offset = result.initial.offset + (animData.movementDistance/animData.clipLength)*blendTime;
		}
		result.final.speed           = CalculateSpeedForSplineObject( controller.splineObject, exitMovementIndex );
		result.final.movementSpeedIndex = exitMovementIndex;
		// assume linearity
		result.initial.speed         = 2*( result.distance / result.duration ) - result.final.speed;

		// In every other case direction stays null, as InitNextPeriod leaves it.
		if ( exitMovementIndex == 0 )
		{
			result.direction = this;
		}

		return result;
	}
}
