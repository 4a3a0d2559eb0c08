/*
 * Holds an object at the direction's position with the controller's starting speed; the next
 * period carries that speed on to leaveOffset and then gives up the direction.
 */
using UnityEngine;

public class EmptyStageTimeDirection : StageTimeDirection
{
	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		return new StageTimePeriod( 0.0f, splinePosition, controller.GetStartingSpeed(), controller.startingSpeed ) { direction = this };
	}

	protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod result = previous.InitNextPeriod();

		result.final.offset = leaveOffset;
		// Speed on both ends is inherited from the previous final, so the duration is distance
		// divided by that speed.
		result.final.time = result.initial.time + result.CalculateDuration();
		result.direction = null;

		return result;
	}
}
