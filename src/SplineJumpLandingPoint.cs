/*
 * Builds, for a stage-time hold on a spline node, the landing and launch periods and the sequence
 * of hold states. GetStates chooses among state-index arrays. It checks whether the node is first
 * or last on a non-closing spline, whether the point idles, the turning point and
 * doDeactivatedIdle. The rotation tables hold one rotation type per state index, and GetRotations
 * picks a table by turning point. Approach periods land at the node's offset with the landing
 * speed. Leaving periods either park in the deactivated idle animation or fly on at air speed.
 */
using UnityEngine;

[RequireComponent(typeof(SplineNode))]
public class SplineJumpLandingPoint : StageTimeHold, IEditModeBehaviour
{
	public enum TurningPoint
	{
		Default,
		PostIdle,
		PreIdle,
		OnDeactivate,
		OnActivate
	}

	/// <summary>
	/// State indices read by the arrays below; the rotation tables further down have eight entries,
	/// matching these eight indices.
	/// </summary>
	private const int PostLand = 0;

	private const int TurnIn = 1;

	private const int Idle = 2;

	private const int TurnOut = 3;

	private const int PreLaunch = 4;

	private const int DeactivatedIdle = 5;

	private const int Activate = 6;

	private const int Deactivate = 7;

	/// <summary>
	/// Read with the constants above: DeactivatedIdle, Activate, TurnOut, PreLaunch, used at the
	/// first node of an open spline when it should not idle.
	/// </summary>
	private static int[] PreActivationStates = new int[]
	{
		5,
		6,
		3,
		4
	};

	private static int[] StartIdleStates = new int[]
	{
		2,
		4
	};

	/// <summary>
	/// PostLand, Deactivate, DeactivatedIdle, used at the last node of an open spline when it
	/// should not idle.
	/// </summary>
	private static int[] FinalDeactivationStates = new int[]
	{
		0,
		7,
		5
	};

	private static int[] EndIdleStates = new int[]
	{
		0,
		2
	};

	/// <summary>
	/// PostLand, TurnOut, PreLaunch, used when the point has no idle.
	/// </summary>
	private static int[] TransitStates = new int[]
	{
		0,
		3,
		4
	};

	/// <summary>
	/// Post and Pre differ only in the turn: Post has TurnOut after Idle, Pre has TurnIn before it.
	/// </summary>
	private static int[] IdleStatesPost = new int[]
	{
		0,
		2,
		3,
		4
	};

	private static int[] IdleStatesPre = new int[]
	{
		0,
		1,
		2,
		4
	};

	private static int[] DeactivatedIdleStatesPost = new int[]
	{
		0,
		7,
		5,
		6,
		3,
		4
	};

	private static int[] DeactivatedIdleStatesPre = new int[]
	{
		0,
		1,
		7,
		5,
		6,
		4
	};

	/// <summary>
	/// The Quick variant has neither TurnIn nor TurnOut.
	/// </summary>
	private static int[] DeactivatedIdleStatesQuick = new int[]
	{
		0,
		7,
		5,
		6,
		4
	};

	[DefaultSelf(PropertyFlags.DISABLED)]
	public SplineNode node;

	/// <summary>
	/// Switches GetStates to the DeactivatedIdle arrays when the point idles.
	/// </summary>
	public bool doDeactivatedIdle;

	/// <summary>
	/// At the first or last node of an open spline, chooses the idle arrays over the activation
	/// ones.
	/// </summary>
	public bool startOrEndShouldIdle;

	public JumperData jumperData;

	/// <summary>
	/// Indices into the controller's movementSpeedValues, read for flight, landing and launch
	/// speeds.
	/// </summary>
	[MovementSpeedIndex]
	public int airMovement = 1;

	[MovementSpeedIndex]
	public int landingMovement = 2;

	[MovementSpeedIndex]
	public int launchingMovement = 3;

	[Header("Duration On Point")]
	public float idleDuration;

	public StageTimeSyncMarker syncMarker;

	[HideInInspector]
	[SerializeField]
	public bool fullManualActionData;

	[SerializeField]
	[HideInInspector]
	public bool overrideApproachLeave;

	/// <summary>
	/// Selects both the state array in GetStates and the rotation table in GetRotations.
	/// </summary>
	public TurningPoint timeToTurn = TurningPoint.PostIdle;

	public static RotationData.Type[] NodeRots = new RotationData.Type[]
	{
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNode,
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNode,
		RotationData.Type.RelativeToNode,
		RotationData.Type.RelativeToNode
	};

	public static RotationData.Type[] OutRots = new RotationData.Type[]
	{
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT
	};

	public static RotationData.Type[] InRots = new RotationData.Type[]
	{
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeOUT,
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeIN,
		RotationData.Type.RelativeToNodeIN
	};

	private int[] GetStates()
	{
		// End-of-spline cases apply only when a node is set and the spline does not auto-close;
		// for example, node index 0 with startOrEndShouldIdle false gives PreActivationStates.
		if (node != null && !spline.AutoClose)
		{
			if (node.GetIndexOnSpline(spline) == 0)
			{
				return (!startOrEndShouldIdle) ? SplineJumpLandingPoint.PreActivationStates : SplineJumpLandingPoint.StartIdleStates;
			}
			if (node.IsLastNodeOnSpline(spline))
			{
				return (!startOrEndShouldIdle) ? SplineJumpLandingPoint.FinalDeactivationStates : SplineJumpLandingPoint.EndIdleStates;
			}
		}
		// Idling needs a positive idleDuration or any sync marker; otherwise TransitStates is
		// used.
		if (HasIdle())
		{
			switch (timeToTurn)
			{
			case TurningPoint.Default:
			case TurningPoint.PostIdle:
				return (!doDeactivatedIdle) ? SplineJumpLandingPoint.IdleStatesPost : SplineJumpLandingPoint.DeactivatedIdleStatesPost;
			case TurningPoint.PreIdle:
				return (!doDeactivatedIdle) ? SplineJumpLandingPoint.IdleStatesPre : SplineJumpLandingPoint.DeactivatedIdleStatesPre;
			case TurningPoint.OnDeactivate:
				// OnDeactivate and OnActivate share the Quick array when deactivated idle is on,
				// but fall back to the Pre and Post idle arrays respectively when it is off.
				return (!doDeactivatedIdle) ? SplineJumpLandingPoint.IdleStatesPre : SplineJumpLandingPoint.DeactivatedIdleStatesQuick;
			case TurningPoint.OnActivate:
				return (!doDeactivatedIdle) ? SplineJumpLandingPoint.IdleStatesPost : SplineJumpLandingPoint.DeactivatedIdleStatesQuick;
			default:
				return (!doDeactivatedIdle) ? SplineJumpLandingPoint.IdleStatesPost : SplineJumpLandingPoint.DeactivatedIdleStatesPost;
			}
		}
		return SplineJumpLandingPoint.TransitStates;
	}

	private bool HasIdle()
	{
		return idleDuration > 0f || syncMarker != null;
	}

	public override StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller)
	{
		// Both ends of the initial period take the first action's animation, so actionData must
		// hold at least one entry.
		StageTimePeriod stageTimePeriod = base.GenerateInitialPeriod(controller);
		stageTimePeriod.initial.animationIdentifier = actionData[0].animationIdentifier;
		stageTimePeriod.final.animationIdentifier = actionData[0].animationIdentifier;
		return stageTimePeriod;
	}

	protected override StageTimePeriod GenerateApproachPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod stageTimePeriod = previous.InitNextPeriod();
		// final.time is computed with CalculateDuration only after the final speed and offset are
		// set.
		stageTimePeriod.final.speed = controller.splineObject.data.movementSpeedValues[landingMovement];
		stageTimePeriod.final.offset = splineOffset;
		stageTimePeriod.final.time = stageTimePeriod.initial.time + stageTimePeriod.CalculateDuration();
		stageTimePeriod.final.movementSpeedIndex = landingMovement;
		stageTimePeriod.final.animationMovementLoopTime = 1f;
		stageTimePeriod.final.rotation = new RotationData(RotationData.Type.RelativeToNodeIN, 0f);
		stageTimePeriod.animationBlendCurve = AnimationCurveUtils.EaseOut;
		stageTimePeriod.direction = this;
		return stageTimePeriod;
	}

	protected override StageTimePeriod GenerateLeavingPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod stageTimePeriod = previous.InitNextPeriod();
		stageTimePeriod.initial.movementSpeedIndex = launchingMovement;
		stageTimePeriod.initial.animationMovementLoopTime = 0f;
		// If the previous period ended in either idle animation, the object stays put at the same
		// offset with zero speed. Its end time is float.MaxValue, so the period does not end at
		// any finite time and keeps the deactivated idle animation.
		if (previous.Current.final.animationIdentifier == jumperData.deactivatedIdleAnim || previous.Current.final.animationIdentifier == jumperData.idleAnim)
		{
			stageTimePeriod.final.animationIdentifier = jumperData.deactivatedIdleAnim;
			stageTimePeriod.final.offset = stageTimePeriod.initial.offset;
			stageTimePeriod.final.speed = 0f;
			stageTimePeriod.final.time = 3.40282347E+38f;
			stageTimePeriod.final.rotation = stageTimePeriod.initial.rotation;
		}
		else
		{
			// Otherwise it launches with animation 0, air speed at both ends, and flight up to the
			// leaveOffset of the previous period's direction, with an ease-in blend.
			stageTimePeriod.initial.animationIdentifier = 0;
			stageTimePeriod.final.speed = (stageTimePeriod.initial.speed = controller.splineObject.data.movementSpeedValues[airMovement]);
			stageTimePeriod.final.movementSpeedIndex = airMovement;
			stageTimePeriod.final.offset = previous.Current.direction.leaveOffset;
			stageTimePeriod.final.time = stageTimePeriod.initial.time + stageTimePeriod.CalculateDuration();
			stageTimePeriod.final.rotation = default(RotationData);
			stageTimePeriod.final.animationMovementLoopTime = 1f;
			stageTimePeriod.animationBlendCurve = AnimationCurveUtils.EaseIn;
		}
		// The leaving period carries no direction, unlike the approach period, which points at
		// this landing point.
		stageTimePeriod.direction = null;
		return stageTimePeriod;
	}

	/// <summary>
	/// Default, PostIdle, PreIdle and any unlisted value share NodeRots.
	/// </summary>
	public static RotationData.Type[] GetRotations(TurningPoint timeToTurn)
	{
		switch (timeToTurn)
		{
		case TurningPoint.Default:
		case TurningPoint.PostIdle:
		case TurningPoint.PreIdle:
			return SplineJumpLandingPoint.NodeRots;
		case TurningPoint.OnDeactivate:
			return SplineJumpLandingPoint.OutRots;
		case TurningPoint.OnActivate:
			return SplineJumpLandingPoint.InRots;
		default:
			return SplineJumpLandingPoint.NodeRots;
		}
	}
}
