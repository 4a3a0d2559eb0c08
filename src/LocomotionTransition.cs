/*
 * Builds the chain of stage-time periods that carries a spline object through one locomotion
 * transition clip. The chain has an approach period up to the entry position, a period that plays
 * the clip from the entry position to the exit position, and a leaving period that runs
 * leaveDistance further. InternalGenerateNextPeriod picks the step from GetPeriodIndex on the
 * previous period, and any index past 2 builds another leaving period. transition decides whether
 * the clip lies before (TransitionIn) or after (TransitionOut) this direction's own spline
 * position. The moved end is placed on a node nodeCountToInclude steps from relativeToNode when
 * one is set, or else animationDistance away.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class LocomotionTransition : StageTimeDirection
{
	// ACCESORS =======================================================================
	public float animationDistance
	{
		// Uses the length of the clip's actionOffset when it is non-zero, and falls back to
		// movementDistance otherwise; an offset of (3,4,0) gives 5.
		get {
			CharacterData.AnimationData anim = motionAnim.GetAnimationData();
			if (anim.actionOffset.sqrMagnitude > 0.0f)
			{
				return anim.actionOffset.magnitude;
			}
			return anim.movementDistance;
		}
		
	}
	/// <summary>
	/// Starts the approach window approachDistance before the entry point rather than before
	/// splinePosition, clamped at 0: entry 2.0 with distance 0.5 gives 1.5, and entry 0.3 gives 0.
	/// </summary>
	public override float approachOffset { get { return Mathf.Max(0, entryPosition.offset - approachDistance); } }
	public override float leaveOffset
	{
		get
		{
			SplinePosition splinePos = splinePosition;
			// Clamped to the spline length, so with exit at 9.8, leaveDistance 0.5 and length 10
			// the result is 10.
			return Mathf.Min(splinePos.spline.Length, exitPosition.offset + leaveDistance);
		}
	}
	public SplineNode controlNode
	{
		// Null when there is no relativeToNode, and then entryPosition and exitPosition fall back
		// to shifting by animationDistance; otherwise it looks back along the spline for a
		// transition in and forward for a transition out.
		get {
			if (relativeToNode != null)
			{
				if (IsTransitionIn())
				{
					return relativeToNode.PreviousNodeOnSpline(spline, nodeCountToInclude);
				}
				else
				{
					return relativeToNode.NextNodeOnSpline(spline, nodeCountToInclude);
				}
			}
			return null;
		}
	}
	public SplinePosition entryPosition
	{
		get
		{
			// Only a transition in moves the entry point back, because the clip must finish at
			// splinePosition; a transition out starts its clip at splinePosition.
			if (transition == TransitionPlacement.TransitionIn)
			{
				if (controlNode != null)
				{
					return SplinePositionUtils.GetSplinePosition(controlNode, spline);
				}
				return SplinePositionUtils.AddOffset(splinePosition, -animationDistance);
			}
			return splinePosition;
		}
	}
	public SplinePosition exitPosition
	{
		get 
		{
			// Mirrors entryPosition: only a transition out moves the exit point forward, because
			// its clip starts at splinePosition.
			if (transition == TransitionPlacement.TransitionOut)
			{
				if (controlNode != null)
				{
					return SplinePathUtils.GetSplinePosition(controlNode);
				}
				return SplinePositionUtils.AddOffset(splinePosition, animationDistance);
			}
			return splinePosition;
		}
	}
	
	// METHODS ========================================================================
	private bool IsTransitionIn()
	{
		return transition == TransitionPlacement.TransitionIn;
	}
	private CharacterData.AnimationData GetAnimationData(StageTimeObjectController controller)
	{
		return motionAnim.GetAnimationData();
	}
	private float CalculateSpeedForSplineObject(SplineObject splineObject, int movementSpeedIndex)
	{
		// The index must be within the spline object's movementSpeedValues table; no range check
		// is done here.
		return splineObject.data.movementSpeedValues[movementSpeedIndex];
	}

	// GENERATION =====================================================================
	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		// The period starts at time 0 at splinePosition, and approachMovement fills both the speed
		// lookup and the last constructor argument.
		int animationIdentifier = this.approachMovement;
		return new StageTimePeriod(
			0.0f,
			splinePosition,
			controller.splineObject.data.movementSpeedValues[animationIdentifier],
			animationIdentifier)
		{
			direction = this
		};
	}
	protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		// Index 0 builds the approach, 1 the clip period and 2 the leaving period; the default
		// return makes any later index leave as well.
		int currentCount = GetPeriodIndex(previous);
		switch (currentCount)
		{
			case 0: // Approach
				return GenerateApproachPeriod((StageTimePeriod)previous, controller);
			case 1: // Loco Transition
				return GenerateLocomotionPeriod((StageTimePeriod)previous, controller);
			case 2: // Leaving
				return GenerateLeavingPeriod((StageTimePeriod)previous, controller);
		}
		return GenerateLeavingPeriod((StageTimePeriod)previous, controller);
	}
	private StageTimePeriod GenerateApproachPeriod(StageTimePeriod previous, StageTimeObjectController controller)
	{
		// Ends at the entry offset at the approach speed, so the clip period that follows begins
		// exactly where the clip must start.
		StageTimePeriod period = previous.InitNextPeriod();

		period.final.offset = entryPosition.offset;
		period.final.speed = CalculateSpeedForSplineObject(controller.splineObject, approachMovement);
		period.final.movementSpeedIndex = approachMovement;

		// Set only after the offset and speed have been filled in, because CalculateDuration is
		// read from this period.
		period.final.time = period.initial.time + period.CalculateDuration();
		period.direction = this;
		period.final.rotation = rotationData;
		return period;
	}
	private StageTimePeriod GenerateLeavingPeriod(StageTimePeriod previous, StageTimeObjectController controller)
	{
		StageTimePeriod period = previous.InitNextPeriod();
		// The period travels leaveDistance on from wherever the previous period ended.
		period.final.offset = period.initial.offset + leaveDistance;
		if (IsTransitionIn())
		{
			// We use movement speed for both what anim to use to leave and how fast to play it
			period.initial.animationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(exitMovement);
			// The clip has already been played, so the period leaves at one steady speed: a table
			// speed of 2.0 with an exitSpeedAdjustment of -0.25 gives 1.5 at both ends.
			period.initial.speed = CalculateSpeedForSplineObject(controller.splineObject, exitMovement) * (1 + exitSpeedAdjustment);
			period.initial.movementSpeedIndex = exitMovement;

			period.final.speed = period.initial.speed;
			period.final.movementSpeedIndex = period.initial.movementSpeedIndex;
			period.final.animationIdentifier = period.initial.animationIdentifier;

			period.initial.rotation = rotationData;
			period.final.rotation = rotationData;
		}
		else
		{
			// We use movement speed for both what anim to use to leave and how fast to play it
			period.initial.animationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(blendMovementIndex);
			// Here the clip is still to come, so the period ramps from the blend speed toward the
			// exit speed; a positive blendFromSpeed takes the place of the table value.
			period.initial.speed = (blendFromSpeed > 0) ? blendFromSpeed : CalculateSpeedForSplineObject(controller.splineObject, blendMovementIndex);
			period.initial.movementSpeedIndex = blendMovementIndex;

			period.final.speed = CalculateSpeedForSplineObject(controller.splineObject, exitMovement) * (1 + exitSpeedAdjustment);
			period.final.movementSpeedIndex = exitMovement;
			period.final.animationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(exitMovement);

			period.initial.rotation = rotationData;
			// The final rotation is reset to a default RotationData, so the leaving period hands
			// back control of the rotation.
			period.final.rotation = new RotationData();
		}
		period.final.time = period.initial.time + period.CalculateDuration();
		// A null direction marks this period as outside the run, so GetPeriodIndex stops counting
		// at it.
		period.direction = null;
		return period;
	}
	private StageTimePeriod GenerateLocomotionPeriod(StageTimePeriod previous, StageTimeObjectController controller)
	{
		CharacterData.AnimationData animationData = GetAnimationData(controller);
		StageTimePeriod period = previous.InitNextPeriod();
		// The clip's own length sets the duration, and the end offset is the exit point, so the
		// distance covered comes from entryPosition and exitPosition.
		period.final.time = period.initial.time + animationData.clipLength;
		period.final.offset = exitPosition.offset;
		period.final.rotation = rotationData;

		if (animationData.useRootMotionCurve)
		{
			period.rootMotionOverride = animationData.rootMotionCurve;
		}

		if (IsTransitionIn())
		{
			period.initial.animationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(blendMovementIndex);
			period.initial.speed = (blendFromSpeed > 0) ? blendFromSpeed : CalculateSpeedForSplineObject(controller.splineObject, blendMovementIndex);
			period.initial.movementSpeedIndex = blendMovementIndex;
			// The loop time runs from 0 to 1 across the period, so the transition clip plays once
			// from start to end.
			period.initial.animationMovementLoopTime = 0.0f;

			period.final.movementSpeedIndex = animationData.movementSpeedIndex;
			period.final.animationIdentifier = animationData.identifier;
			period.final.animationMovementLoopTime = 1.0f;
			// The end speed is twice the average speed of the period: 3 units over 1.5 s gives 2.0
			// × 2 = 4.0.
			period.final.speed = 2.0f * (period.distance / period.duration);
			if (overrideAnimationBlend)
			{
				period.animationBlendCurve = animBlendCurve;
			}
			else
			{
				// A transition in eases out of the blend animation; a transition out, below, eases
				// in.
				period.animationBlendCurve = AnimationCurveUtils.EaseOut;
			}
		}
		else
		{
			period.initial.animationIdentifier = animationData.identifier;
			period.initial.movementSpeedIndex = animationData.movementSpeedIndex;
			// The mirror of a transition in: the period starts at twice the average speed and
			// settles to the blend speed.
			period.initial.speed = 2.0f * (period.distance / period.duration);
			period.initial.animationMovementLoopTime = 0.0f;

			period.final.animationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(blendMovementIndex);
			period.final.speed = (blendFromSpeed > 0) ? blendFromSpeed : CalculateSpeedForSplineObject(controller.splineObject, blendMovementIndex);
			period.final.movementSpeedIndex = blendMovementIndex;
			period.final.animationMovementLoopTime = 1.0f;
			if (overrideAnimationBlend)
			{
				period.animationBlendCurve = animBlendCurve;
			}
			else
			{
				period.animationBlendCurve = AnimationCurveUtils.EaseIn;
			}

		}
		period.direction = this;
		return period;
	}
	// Private Public Fields ==========================================================
	public enum TransitionPlacement
	{
		TransitionIn,
		TransitionOut,
	}
	/// <summary>
	/// A fraction added to the exit speed; -1 gives zero speed and 1 doubles it.
	/// </summary>
	[RangeAttribute( -1.0f, 1.0f )]
	public float exitSpeedAdjustment;
	[MovementSpeedIndex]
	public int approachMovement = 1;
	[MovementSpeedIndex]
	public int exitMovement = 1;
	[MovementSpeedIndex]
	public int blendMovementIndex;
	[CheckedFloatAttribute(false)]
	public float blendFromSpeed = -1.0f;
	public TransitionPlacement transition;
	public bool overrideRootMotion = false;
	[DisabledProperty("overrideRootMotion")]
	public AnimationCurve rootMotion;
	public bool overrideAnimationBlend = false;
	[DisabledProperty("overrideAnimationBlend")]
	public AnimationCurve animBlendCurve;
	/// <summary>
	/// The number of nodes to step from relativeToNode when finding controlNode.
	/// </summary>
	public int nodeCountToInclude = 1;
	[CharacterAnimationPair(CharacterAnimationType.Locomotion)]
	public CharacterActionAnimationPair motionAnim;
	public RotationData rotationData;
}
