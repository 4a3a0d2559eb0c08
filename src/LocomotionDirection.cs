/*
 * Moves an object from the direction's position toward leaveOffset in a single period, then gives
 * up the direction. When the character's mapped animation uses root motion, the period instead
 * spans exactly one clip length and one movementDistance, with the clip's curve shaping position.
 * Otherwise it uses the spline speed for movementSpeedIndex, scaled by speedAdjustment.
 */
using UnityEngine;

public class LocomotionDirection : StageTimeDirection
{
	/// <summary>
	/// Multiplier is 1 + speedAdjustment, so the range gives 0 to 2 times the base speed; for
	/// example 0.25 on a base of 2 gives 2.5.
	/// </summary>
	[Range(-1.0f,1.0f)]
	public float speedAdjustment = 0.0f;

	[MovementSpeedIndex]
	public int movementSpeedIndex = 1;

	private float CalculateSpeedForSplineObject( SplineObject splineObject )
	{
		float speedMultiplier = 1.0f + speedAdjustment;
		return speedMultiplier * splineObject.data.movementSpeedValues[movementSpeedIndex];
	}

	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		return new StageTimePeriod( 0.0f, splinePosition, controller.GetStartingSpeed(), controller.startingSpeed ) { direction = this };
	}

	/// <summary>
	/// Without a character, the spline-speed branch is always taken.
	/// </summary>
	bool AnimationUsesRootMotion(StageTimeObjectController controller)
	{
		if (controller.character != null)
		{
			int movementSpeedAnimIndex = controller.character.data.MapMovementSpeedToAnimationIdentifier( movementSpeedIndex );
			return controller.character.data.AnimationUsesRootMotion( movementSpeedAnimIndex );
		}
		else
		{
			return false;
		}
	}

	protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		if ( AnimationUsesRootMotion( controller ) )
		{
			int movementSpeedAnimIndex     = controller.character.data.MapMovementSpeedToAnimationIdentifier( movementSpeedIndex );
			CharacterData.AnimationData animData = controller.character.data.GetAnimation( movementSpeedAnimIndex );

			StageTimePeriod result = previous.InitNextPeriod();
			result.rootMotionOverride            = animData.rootMotionCurve;
			result.initial.movementSpeedIndex    = movementSpeedIndex;
			result.initial.animationIdentifier   = animData.identifier;
			result.initial.animationMovementLoopTime = 0.0f;

			result.final.movementSpeedIndex      = movementSpeedIndex;
			result.final.animationIdentifier     = animData.identifier;
			result.final.animationMovementLoopTime = 1.0f;

			// One clip play; the final speed is the clip's average speed, for example 3 units over
			// 1.5 s gives 2. The initial speed is inherited.
			result.final.time                    = result.initial.time + animData.clipLength;
			result.final.offset                  = result.initial.offset + animData.movementDistance;
			result.final.speed                   = animData.movementDistance/animData.clipLength;

			result.direction                     = null;

			return result;
		}
		else
		{
			float speed = CalculateSpeedForSplineObject( controller.splineObject );
			StageTimePeriod result       = previous.InitNextPeriod();
			// Duration uses the average of the inherited initial speed and this speed.
			result.final.offset          = leaveOffset;
			result.final.speed           = speed;
			result.final.movementSpeedIndex = movementSpeedIndex;
			result.final.time            = result.initial.time + result.CalculateDuration();
			result.direction             = null;

			return result;
		}
	}
}
