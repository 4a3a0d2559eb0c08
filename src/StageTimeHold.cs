/*
 * Keeps a controller standing at this direction's offset while it plays a list of actions. Each
 * action is an on-the-spot animation that lasts a fixed duration or until a sync marker's stage
 * time. The chain is an approach period that brings the speed to 0 at splineOffset, then one hold
 * period per actionData entry, then a leaving period. The leaving period runs to the leave offset
 * at an exit speed, or never ends when the controller reports this as its final direction.
 * InternalGenerateNextPeriod picks each step from GetPeriodIndex. A run that starts from
 * GenerateInitialPeriod has no approach and has already used action 0, so its count is shifted.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;


public class StageTimeHold : StageTimeDirection
{
	#region TYPEDEFS
	#endregion TYPEDEFS

	#region FIELDS ¬
	#region STATIC
	#endregion STATIC
	#region PRIVATE
	/// <summary>
	/// Indexed by BlendCurve cast to int, so the order must follow the enum: ForceBlend (6) maps to
	/// QuickIn.
	/// </summary>
	private static readonly AnimationCurve[] curves = new AnimationCurve[] {
		AnimationCurveUtils.ONE,
		AnimationCurveUtils.EaseOut,
		AnimationCurveUtils.EaseIn,
		AnimationCurveUtils.Linear,
		AnimationCurveUtils.ZERO,
		AnimationCurveUtils.EaseInOut,
		AnimationCurveUtils.QuickIn,
	};
	#endregion PRIVATE
	#region PROTECTED
	#endregion PROTECTED
	#region PUBLIC
	public RotationData approachRotation = new RotationData(RotationData.Type.RelativeToSpline, 0.0f);
	/// <summary>
	/// A per-character idle that replaces the approach period's final animation; the first entry
	/// matching the controller's character wins.
	/// </summary>
	public CharacterActionAnimationPair[] overrideFirstIdle;
	[HideInInspector]
	public ActionData[] actionData = new ActionData[0];
	//
	[CheckedFloat(true)]
	public float exitSpeedStartAnimLoopOn = -1.0f;
	[CompactInEditorChecked("Override Exit Movement Speed", new string[]{	"overrideExitSpeed",
																			"overrideExitSpeedIndex",
																			"overrideExitSpeedAdjustment" } )]
	public bool overrideExitSpeed = false;
	[MovementSpeedIndex]
	[HideInInspector]
	public int overrideExitSpeedIndex = 1;
	[RangeAttribute( -1.0f, 1.0f )]
	[HideInInspector]
	public float overrideExitSpeedAdjustment = 0.0f;
	#endregion PUBLIC
	#endregion FIELDS
	#region CONSTRUCTION ¬
	#endregion CONSTRUCTION

	#region METHODS ¬
	#region METHODS
	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		StageTimePeriod period = new StageTimePeriod(0.0f, splinePosition, 0.0f, 0);
		// Needs at least one action, because the first period is the hold for actionData[0], with
		// no approach before it.
		period = GenerateHoldAction(period, controller, actionData[0]);

		period.final.animationMovementLoopTime = -1.0f;
		period.initial.rotation = actionData[0].rotationData;

		if (period.IsValid() == false)
		{
			Debug.LogErrorFormat(this, "{0}.GenerateInitialPeriod(): FAIL", period.ToString(controller));
		}
		return period;
	}
	protected override StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		int currentCount = GetPeriodIndex(previous);
		// With nothing valid before this run, the chain began at GenerateInitialPeriod, so adding
		// 2 skips the approach step and action 0. With three actions, counts 0 and 1 become 2 and
		// 3 and pick actions 1 and 2, and 4 leaves.
		if (GetPreviousPeriodBeforeThis(previous).IsValid() == false)
		{
			currentCount += 2;
		}
		// From a normal approach, count 0 is the approach, counts 1 to Length pick
		// actionData[count-1], and anything higher leaves; with two actions, count 3 leaves.
		if (currentCount == 0)
		{// From Waiting to Locomotion
			return GenerateApproachPeriod(previous, controller);
		}
		else if ( currentCount <= actionData.Length)
		{
			int count = currentCount - 1;
			if (count >= actionData.Length)
			{
				Debug.LogErrorFormat(this, "{0}.GenerateFollowingPeriod(): HoldPeriodCount is out of bounds", controller.name);
			}
			return GenerateHoldAction((StageTimePeriod)previous, controller, actionData[count]);
		}

		return GenerateLeavingPeriod(previous, controller);
	}


	protected virtual StageTimePeriod GenerateApproachPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod period = previous.InitNextPeriod();
		period.final.speed = 0.0f;
		period.final.offset = splineOffset;
		period.final.movementSpeedIndex = 0;
		period.final.time = period.initial.time + period.CalculateDuration();
		period.final.rotation = approachRotation;
		period.direction = this;

		// The hold stands still at splineOffset, so the approach ends with speed and speed index
		// both 0.
		if (overrideFirstIdle != null)
		{
			for (int i = 0; i < overrideFirstIdle.Length; ++i)
			{
				if (overrideFirstIdle[i].character == controller.characterIdentifier)
				{
					period.final.animationIdentifier = overrideFirstIdle[i].animationIdentifier;
					break;
				}
			}
		}

		if (period.IsValid() == false)
		{
			Debug.LogErrorFormat(this, "{0}.GenerateApproachPeriod() INVALID\n{1}\nPREV:\n{2}", name, period.ToString(controller), previous.Current.ToString(controller));
		}
		return period;
	}
	protected virtual StageTimePeriod GenerateLeavingPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		// When this is the controller's last direction, the end time is float.MaxValue, so the
		// final hold never ends.
		if (controller.IsFinalDirection((StageTimePeriod)previous, this))
		{
			StageTimePeriod end = previous.InitNextPeriod();
			end.final.time = float.MaxValue;
			if (end.IsValid() == false)
			{
				Debug.LogErrorFormat(this, "{0}.GenerateLeavingPeriod() INVALID\n{1}\nPREV:\n{2}", name, end.ToString(controller), previous.Current.ToString(controller));
			}
			return end;
		}
		StageTimePeriod previousPeriod = GetPreviousPeriodBeforeThis(previous);
		StageTimePeriod period = previous.InitNextPeriod();
		// The target comes from the direction of the last period, which for a hold run is this
		// one.
		period.final.offset = previous.Current.direction.leaveOffset;
		if (period.final.offset < period.initial.offset)
		{
			Debug.LogErrorFormat(previous.Current.direction, "Failed making offset for {0}\n{1}\n{2}", previous.Current.direction, previous.Current, period);
		}

		if (overrideExitSpeed)
		{
			float desiredSpeed = (1 + overrideExitSpeedAdjustment) * controller.splineObject.data.movementSpeedValues[overrideExitSpeedIndex];
			period.final.speed = desiredSpeed;
			period.final.movementSpeedIndex = overrideExitSpeedIndex;
		}
		else
		{
			// Without an override, the controller resumes the speed it had before this run, and
			// the controller's starting speed is used when nothing came before.
			if (previousPeriod.IsNullOrDefault() == false)
			{
				period.final.speed = previousPeriod.final.speed;
				period.final.movementSpeedIndex = previousPeriod.final.movementSpeedIndex;
			}
			else
			{
				period.final.speed = controller.GetStartingSpeed();
				period.final.movementSpeedIndex = controller.startingSpeed;
			}
		}
		// A period with no distance ends when it starts instead of asking CalculateDuration for a
		// duration.
		if (period.distance > 0)
		{
			period.final.time = period.initial.time + period.CalculateDuration();
		}
		else
		{
			period.final.time = period.initial.time;
		}
		period.final.rotation = new RotationData();
		period.direction = null;
		if (exitSpeedStartAnimLoopOn >= 0 && controller.character != null)
		{
			int exitAnimationIdentifier = controller.character.data.MapMovementSpeedToAnimationIdentifier(period.final.movementSpeedIndex);
			CharacterData.AnimationData exitData = controller.character.data.GetAnimation(exitAnimationIdentifier);
			period.final.animationMovementLoopTime = period.CalculateFinalAnimLoopTimeFromDesiredStartTime(exitData, exitSpeedStartAnimLoopOn);
		}

		if (period.IsValid() == false)
		{
			Debug.LogErrorFormat(this, "{0}.GenerateLeavingPeriod() INVALID\n{1}\nPREV:\n{2}", name, period.ToString(controller), previous.Current.ToString(controller));
		}
		return period;
	}
	private AnimationCurve GetBlendCurve(BlendCurve blendCurve)
	{
		return curves[(int)blendCurve];
	}
	private StageTimePeriod GenerateHoldAction(StageTimePeriod previous, StageTimeObjectController controller, ActionData action)
	{
		StageTimePeriod next = previous.InitNextPeriod();

		// A set end loop time wins; otherwise a change of animation plays the new clip from 0 to
		// 1, and the same animation keeps its loop time.
		if (action.animEndLoopTime >= 0)
		{
			next.final.animationMovementLoopTime = action.animEndLoopTime;
		}
		else if (action.animationIdentifier != next.initial.animationIdentifier)
		{
			next.final.animationMovementLoopTime = 1.0f; // Initial start from [0] 
		}
		next.animationBlendCurve = GetBlendCurve( action.blendingCurve );
		// ForceBlend puts the action's animation at both ends of the period, so there is no change
		// left to blend.
		if (action.blendingCurve == BlendCurve.ForceBlend )
		{
			next.initial.animationIdentifier = action.animationIdentifier;
		}
		next.initial.speed = 0.0f;
		next.final.animationIdentifier = action.animationIdentifier;
		next.final.rotation = action.rotationData;
		next.final.speed = 0.0f;

		if (controller.character != null && action.animationIdentifier != 0)
		{
			CharacterData.AnimationData animationData = controller.character.data.GetAnimation(action.animationIdentifier);
			if (animationData.useRootMotionCurve)
			{
				next.rootMotionOverride = animationData.rootMotionCurve;
			}
		}

		// A sync marker overrides duration. If the marker's time is earlier than the start, the
		// hold gets zero length and the gizmo flickers toward red; otherwise it shows the fixed
		// marker colour.
		if (action.syncronizationMarker != null)
		{
			next.final.time = action.syncronizationMarker.SafeGetStageTimeOfMarker();
			if (next.final.time < next.initial.time)
			{
				next.final.time = next.initial.time;
				gizmoColor = Color.Lerp(Color.black, Color.red, Time.realtimeSinceStartup % 0.333f);
			}
			else
			{
				gizmoColor = ColorUtils.HexToColor("FF9933FF");
			}
		}
		else
		{
			next.final.time = next.initial.time + action.duration;
		}
		next.direction = this;
		if (next.IsValid() == false)
		{
			Debug.LogErrorFormat(this, "{0}.GenerateHoldAction({1}) INVALID\n{2}", name, action.ToString(controller), next.ToString(controller));
		}
		return next;
	}
	#endregion METHODS
	/// <summary>
	/// One on-the-spot step of a hold: an animation with a rotation, a blend curve and either a
	/// duration or a sync marker.
	/// </summary>
	[Serializable]
	public class ActionData
	{
		#region FIELDS
		public int animationIdentifier = 0;
		public float duration = 0;
		public RotationData rotationData;
		public StageTimeSyncMarker syncronizationMarker = null;
		public BlendCurve blendingCurve;
		[CheckedFloat(true)]
		public float animEndLoopTime = -1.0f;
		#endregion FIELDS
		#region CONSTRUCTION
		/// <summary>
		/// Keeps the field defaults: animation 0, duration 0, the ONE blend curve and an
		/// animEndLoopTime of -1.
		/// </summary>
		public ActionData()
		{

		}
		public ActionData(int animID, float duration, RotationData.Type rot, float angle = 0.0f )
		{
			this.animationIdentifier = animID;
			this.duration = duration;
			this.rotationData = new RotationData(rot, angle);
			this.syncronizationMarker = null;
		}
		#endregion CONSTRUCTION
		#region PROPERTIES
		public ActionType actionType
		{
			get
			{
				// Any action with a marker waits for sync, whatever its duration.
				if (syncronizationMarker != null)
				{
					return ActionType.WaitForSync;
				}
				return ActionType.OnTheSpot;
			}
		}
		#endregion PROPERTIES
		#region METHODS
		#region OVERRIDDEN_METHODS
		public override string ToString()
		{
			return string.Format("[{0} {1}]", animationIdentifier, duration);
		}
		#endregion OVERRIDDEN_METHODS
		#region METHODS
		public string ToString(StageTimeObjectController controller)
		{
			// Uses the animation's name only when the controller's character has data for that
			// identifier, and the numeric identifier otherwise.
			if (controller != null && controller.character != null && controller.character.data.HasAnimationData(animationIdentifier))
			{
				return string.Format("[{0} {1}]", controller.character.data.GetAnimation(animationIdentifier).name, duration);
			}
			return string.Format("[{0} {1}]", animationIdentifier, duration);
		}

		public static bool AreEquivalent(ActionData actionA, ActionData actionB)
		{
			// Two null actions are equivalent and one null action is not; otherwise every field
			// must match, with MathUtils.Almost used for the float fields.
			bool bEquivalent = false;
			if (actionA == null && actionB == null)
			{
				bEquivalent = true;
			}
			else if (actionA == null || actionB == null)
			{
				bEquivalent = false;
			}
			else
			{
				if (actionA.animationIdentifier == actionB.animationIdentifier &&
					MathUtils.Almost(actionA.duration, actionB.duration) &&
					actionA.rotationData.type == actionB.rotationData.type &&
					MathUtils.Almost(actionA.rotationData.value, actionB.rotationData.value) &&
					actionA.blendingCurve == actionB.blendingCurve &&
					MathUtils.Almost(actionA.animEndLoopTime, actionB.animEndLoopTime) &&
					actionA.syncronizationMarker == actionB.syncronizationMarker )
				{
					bEquivalent = true;
				}
				else
				{
					bEquivalent = false;
				}
			}
			return bEquivalent;
		}

		#endregion METHODS
		#endregion METHODS
	}
	public enum ActionType
	{
		OnTheSpot,
		WaitForSync
	}
	public enum BlendCurve
	{
		ONE,
		EaseOut,
		EaseIn,
		Linear,
		ZERO,
		EaseInOut,
		ForceBlend,
	}
	#endregion METHODS
}
