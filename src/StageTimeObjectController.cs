/*
 * Moves a spline object along a spline network as a function of a per-type virtual clock. Movement
 * is stored as a history of time periods in StageTimePeriodHistory. Each play-mode update advances
 * the clock, then pushes newly generated periods until the current one covers the time, or pops
 * back when time runs backwards, and finally interpolates the object's position within the current
 * period. Following periods come from the active stage direction when there is one, and otherwise
 * from connectors, the next direction on the spline, or the spline end. The controller also keeps
 * one forwards and one backwards time block registered with the StageTimeBlockers singleton,
 * refreshed on every update and on blocker, direction and lantern events. PlayMode_Initialise must
 * run before PlayMode_Link and PlayMode_Update, because it creates the period history those
 * methods read.
 */
using System;
using UnityEngine;
using Action = System.Action;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

public class StageTimeObjectController : MonoBehaviour, IPlayModeBehaviour, IEditModeBehaviour
{
	/// <summary>
	/// The attribute lets values serialized under the name "timeType" load into this field.
	/// </summary>
	[FormerlySerializedAs("timeType")]
	[SerializeField] private TimeType _timeType;
	[SerializeField] private SplineObject _splineObject;
	public SplineObject spawnMarker;
	[SerializeField] private LanternHolder lanternHolder;
	/// <summary>
	/// Stage time added to the look-ahead and look-behind windows when the history is searched for
	/// the period in which a blocker is reached.
	/// </summary>
	const float MAX_BLOCK_SIZE = 3f;
	
	// data store
	[NonSerialized] private StageTimePeriodHistory periods;
	/// <summary>
	/// Handles to blocks registered with StageTimeBlockers; each is null while no block is
	/// registered, created on first need by Update*Block and released by Clear*Block.
	/// </summary>
	public StageTimeBlockers.BlockData backwardsBlock {get; private set;}
	public StageTimeBlockers.BlockData forwardsBlock {get; private set;}
	
	
	// public API
	[NonSerialized] private TimeTracker controllerTime;
	public TimeType GetTimeType()
	{
		return _timeType;
	}
	
	/// <summary>
	/// Raised through CallSafe after RecalculateCurrentPeriod, and by PlayMode_Update when the
	/// current period ends up on a different spline than the one the frame started on.
	/// </summary>
	public event Action<StageTimeObjectController> OnChangedFuturePath;
	
	
	[Space]
	public float startingSpeedMultiplier = 1f;

	[MovementSpeedIndex]
	public int startingSpeed = 1;

	/// <summary>
	/// Multiplies the multiplier by the movementSpeedValues entry selected by startingSpeed through
	/// GetClamped; for example, a multiplier of 1.5 and an entry of 2 give 3.
	/// </summary>
	public float GetStartingSpeed() {
		return startingSpeedMultiplier * splineObject.data.movementSpeedValues.GetClamped(startingSpeed);
	}

	public float GetStageTime()
	{
		return TimeTypeUtils.GetTime(_timeType);
	}
	
	public float GetVirtualTime()
	{
		if (controllerTime.timeType != _timeType)
		{
			controllerTime = new TimeTracker(_timeType);
		}
		
		return controllerTime.GetTime();
	}
	
	public void PauseTime()
	{
		controllerTime.PauseTime();
	}
	
	public void UnpauseTime(float lerpTime = 0.2f)
	{
		controllerTime.Unpause(lerpTime);
	}
	
	public bool IsPaused()
	{
		return controllerTime.IsPaused();
	}
	
	public void AddTime(float moreTime, float lerpSpeed)
	{
		controllerTime.AddTime(moreTime, lerpSpeed);
	}
	
	public void ForceSetTime(float moreTime)
	{
		controllerTime.ForceSetTime(moreTime, 0f);
	}
	
	/// <summary>
	/// Virtual time minus stage time; a virtual time of 12 against a stage time of 10 gives 2.
	/// </summary>
	public float GetVirtualTimeOffset()
	{
		return GetVirtualTime() - GetStageTime();
	}
	
	public bool HasPeriods
	{
		get => periods.Any();
	}
	
	public PeriodPointer GetCurrentPeriodPointer()
	{
		return periods.GetCurrentPointer();
	}
	
	public StageTimePeriod GetCurrentPeriod()
	{
		return GetCurrentPeriodPointer().Current;
	}
	
	public SplineObject splineObject
	{
		get => _splineObject;
	}

	[NonSerialized] Character _character;
	
	/// <summary>
	/// Falls back to CharacterIdentifier.Unknown when the spline object has no Character.
	/// </summary>
	public CharacterIdentifier characterIdentifier
	{
		get {
			if (character != null) {
				return character.identifier;
			}
			return CharacterIdentifier.Unknown;
		}
	}
	
	public Character character
	{
		// Cached after the first successful lookup; while no Character exists, GetComponent runs
		// again on every access.
		get {
			if (_character == null) {
				_character = splineObject.GetComponent<Character>();
			}
			return _character;
		}
	}
	
	/// <summary>
	/// Walks forward from the current position, hopping across connectors: with offset 2, a
	/// connector at 5 and distance 4, the remainder 3 is spent, 1 is left, and walking resumes from
	/// the connector's outbound position. Without a connector the remainder is float.MaxValue, so
	/// the distance is simply added. A distance of 0 or less returns the current position.
	/// </summary>
	public SplinePosition GetPositionAheadDistance(float distance)
	{
		SplinePosition currentPosition = splineObject.splinePosition;
		
		while (distance > 0) {
			float nextConnectorOffset;
			SplinePathConnector nextConnector = GetNextConnector(
				currentPosition,
				out nextConnectorOffset);
			
			float remainder = nextConnectorOffset - currentPosition.offset;
			
			// When the distance equals the remainder exactly, the else branch runs and the result
			// is the connector's outbound position.
			if (distance < remainder) {
				return SplinePositionUtils.AddOffset(
					currentPosition,
					distance);
				
			} else {
				distance -= remainder;
				currentPosition = nextConnector.GetOutboundSplinePositionForController(this);
			}
		}
		
		return currentPosition;
	}
	
	/// <summary>
	/// True only when the node lies on the object's current spline at a larger offset; a node on
	/// any other spline counts as not approaching.
	/// </summary>
	public bool IsApproachingNode(SplineNode node)
	{
		SplinePosition currentPos = splineObject.splinePosition;
		
		if (node.IsOnSpline(currentPos.spline)) {
			float nodeOffset = SplinePositionUtils.GetSplinePosition(node, currentPos.spline).offset;

			return currentPos.offset < nodeOffset;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Cache state for IsLanternHolder; Unknown means no lookup has happened yet.
	/// </summary>
	public enum LanternHolderState {
		Unknown,
		Holder,
		NOTHolder,
	}

	private LanternHolderState lanternHolderState {get;set;}
	= LanternHolderState.Unknown;

	/// <summary>
	/// The first call fixes the answer, so a LanternHolder that appears later is not detected.
	/// </summary>
	public bool IsLanternHolder() {
		if (lanternHolderState == LanternHolderState.Unknown) {
			if (GetLanternHolder() != null) {
				lanternHolderState = LanternHolderState.Holder;
			}
			else {
				lanternHolderState = LanternHolderState.NOTHolder;
			}
		}
		return lanternHolderState == LanternHolderState.Holder;
	}

	public bool HasLantern() {
		return IsLanternHolder() && GetLanternHolder().HasLantern();
	}

	/// <summary>
	/// Prefers the serialized reference and otherwise takes the component from the spline object.
	/// </summary>
	public LanternHolder GetLanternHolder() {
		if (lanternHolder == null) {
			lanternHolder = _splineObject.GetComponent<LanternHolder>();
		}
		return lanternHolder;
	}

	/// <summary>
	/// Subscribed in PlayMode_Link for lantern holders; a change can alter which blockers are
	/// active, so both blocks are recomputed.
	/// </summary>
	void OnElementalStateChanged() {
		UpdateStageTimeMax(GetVirtualTime());
		UpdateStageTimeMin(GetVirtualTime());
	}

	// private OLD API
	void OnDestroy()
	{
		// Blocks are only created in play mode, so this guard skips the singleton entirely outside
		// it; removing them here keeps StageTimeBlockers from holding entries for a destroyed
		// controller.
		if (Application.isPlaying) {
			ClearForwardsBlock();
			ClearBackwardsBlock();
		}
	}
	
	public virtual void PlayMode_Initialise()
	{
		// Snaps the object to the spawn marker before the history is built from that same marker.
		splineObject.splinePosition = spawnMarker.splinePosition;
		periods = new StageTimePeriodHistory(this, CreateInitialPeriod());
	}
	
	public virtual void PlayMode_Link()
	{
		// Only the forwards block is set here; the backwards block is first computed on the next
		// PlayMode_Update.
		UpdateStageTimeMax(GetVirtualTime());

		if (IsLanternHolder()) {
			GetLanternHolder().OnElementalStateChanged += OnElementalStateChanged;
		}
	}
	
	/// <summary>
	/// Rebuilds the active period after the network changes, then announces the new path and
	/// refreshes the forwards block against it.
	/// </summary>
	public void RecalculateCurrentPeriod()
	{
		if (HasPeriods)
		{
			if (periods.activeIndex == 0)
			{
				// if you are recalculating the first period, then
				// re-generate the first period so it follows the correct logic for the initial period
				periods[0] = CreateInitialPeriod();
			}
			else
			{
				// Later periods are regenerated by the history itself instead of by the spawn
				// rules.
				periods.RegenerateCurrent();
			}
		}
		
		OnChangedFuturePath.CallSafe(this);
		UpdateStageTimeMax(GetVirtualTime());
	}
	
	/// <summary>
	/// Shorthand for the active period of the history; throws if periods has not been created.
	/// </summary>
	StageTimePeriod currentPeriod
	{
		get
		{
			return periods.Current;
		}
	}
	
	PeriodPointer currentPeriodPtr
	{
		get => periods.GetCurrentPointer();
	}
	
	public virtual void PlayMode_Update()
	{
		// The clock advances before anything else, so the rest of the frame works with this
		// frame's time.
		controllerTime.Update(Time.deltaTime);
		var baseStageTime = GetVirtualTime();

		var previousSpline = splineObject.spline;

		
		// A single budget shared by both loops below caps the periods pushed or popped in one
		// frame at 40.
		const int loopLimit = 40;
		
		#region LOOP: 𝗜𝗻𝗰𝗿𝗲𝗮𝘀𝗶𝗻𝗴 𝗣𝗲𝗿𝗶𝗼𝗱𝘀
		var limit = loopLimit;
		// Periods that end at float.MaxValue are endless, as built by GenerateFinalSplinePeriod,
		// so nothing is generated beyond them.
		while ( currentPeriod.final.time < baseStageTime &&
				currentPeriod.final.time < float.MaxValue)
		{
			if (--limit < 0) {
				Debug.LogErrorFormat(this, "{0}.LoopLimit reached during Update()", this);
				break;
			}
			
			// Stops before generating from an invalid period, since its successor would be derived
			// from bad data.
			if (currentPeriod.IsValid() == false) {
				if (currentPeriod.spline == null) {
					Debug.LogErrorFormat(this, "{0} !!! SPLINE IS NULL", name);
				} else {
					Debug.LogErrorFormat(this, "{0} !!! INVALID\n{1}",
						name,
						currentPeriod.ToString(this),
						periods.GetPrevious());
				}
				
				break;
			}
			
			// GenerateFollowingPeriod returns default for an invalid or endless pointer, and the
			// check just below catches that case.
			periods.PushPeriod(GenerateFollowingPeriod(periods.GetCurrentPointer()));
			
			if (currentPeriod.IsValid() == false) {
				if (currentPeriod.spline == null) {
					Debug.LogErrorFormat(this, "{0} !!! SPLINE IS NULL", name);
				} else {
					Debug.LogErrorFormat(this, "{0}.GenerateFollowingPeriod() INVALID\n{1}",
						name,
						currentPeriod.ToString(this),
						periods.GetPrevious());
				}
				
				break;
			}
		}
		#endregion
		
		#region LOOP: 𝗗𝗲𝗰𝗿𝗲𝗮𝘀𝗶𝗻𝗴 𝗣𝗲𝗿𝗶𝗼𝗱𝘀
		// Pops while the time lies before the active period's start; index 0 is never popped, so
		// time before the first period stays in that first period.
		while (periods.activeIndex > 0 && baseStageTime < currentPeriod.initial.time)
		{
			if (--limit < 0) {
				Debug.LogErrorFormat(this, "{0}.LoopLimit reached during Update()", this);
				break;
			}
			
			periods.Pop();
		}
		#endregion
		
		UpdateStageTimeMax(baseStageTime);
		UpdateStageTimeMin(baseStageTime);
		
		// Compared against the spline captured before both loops, so the event fires once per
		// frame however many periods were crossed.
		if (currentPeriod.spline != previousSpline)
		{
			OnChangedFuturePath.CallSafe(this);
		}

		splineObject.splinePosition = CalculateSplinePositionAtStageTime(currentPeriod, baseStageTime);
	}

	#region Misc Utils
	/// <summary>
	/// Before the period starts, with zero distance, or when the period never ends, the object
	/// rests at the period's initial position; otherwise the period interpolates it.
	/// </summary>
	private SplinePosition CalculateSplinePositionAtStageTime(StageTimePeriod period, float time)
	{
		if (time < period.initial.time
			 || period.distance == 0f
			 || period.final.time >= float.MaxValue)
		{
			// time is before the range of this period
			// spline is not currently travelling anywhere
			// period never ends
			return period.initial_pos;
		}

		return period.InterpolatePosition(time);
	}
	#endregion
	
	#region Getters
	/// <summary>
	/// A marker that is itself a direction is used directly; otherwise the first direction on the
	/// marker's spline counts only if it sits at approximately the same offset, else null.
	/// </summary>
	private StageTimeDirection GetSpawnStageDirection(SplineObject spawnMarker)
	{
		if (spawnMarker is StageTimeDirection) {
			return (StageTimeDirection)spawnMarker;
			
		} else {
			var found = SplineNetworkManager
				.FindFirstDirectionOnSplineForController(
					spawnMarker.spline,
					this
			);
			
			if (found != null && Mathf.Approximately(spawnMarker.splineOffset, found.splineOffset))
			{
				return found;
			} else {
				return null;
			}
		}
	}
	
	StageTimePeriod CreateInitialPeriod()
	{
		return CreateInitialPeriod(spawnMarker);
	}
	
	/// <summary>
	/// With a spawn direction, that direction builds the period, and an invalid result is logged
	/// but still returned. Without one, the period starts at time 0 at the marker with the starting
	/// speed and speed index.
	/// </summary>
	StageTimePeriod CreateInitialPeriod(SplineObject spawnMarker)
	{
		var stageDirection = GetSpawnStageDirection(spawnMarker);
		if (stageDirection != null) {
			var period = stageDirection.GenerateInitialPeriod(this);
			
			if ( ! period.IsValid()) {
				Debug.LogErrorFormat(
					stageDirection,
					"Generated Invalid Initial Period:\n{0}",
					period.ToString(this)
				);
			}
			
			return period;
			
		} else {
			return new StageTimePeriod(
				//  current time
				0f,
				//  spline position
				spawnMarker.splinePosition,
				//  nextSpeed
				GetStartingSpeed(),
				//  nextSpeedIndex
				startingSpeed
			);
		}
	}
	
	/// <summary>
	/// Returns the first connector after the offset, together with its inbound offset on this
	/// spline; with no connector it returns null and float.MaxValue, so callers' offset comparisons
	/// treat the connector as unreachable.
	/// </summary>
	SplinePathConnector GetNextConnector(SplinePosition position, out float nextConnectorOffset)
	{
		var nextConnector = SplineNetworkManager.FindFirstConnectorAfterSplinePosition(
			position.spline,
			position.offset
		);
		
		if (nextConnector) {
			nextConnectorOffset = nextConnector.GetInboundPositionOnSpline(position.spline).offset;
			return nextConnector;
		} else {
			nextConnectorOffset = float.MaxValue;
			return null;
		}
	}
	
	/// <summary>
	/// On the same spline as the previous period, the search continues from the last direction used
	/// there; otherwise, or when none is found, it takes the first direction at or after the active
	/// period's final offset.
	/// </summary>
	StageTimeDirection GetNextStageTimeDirection(PeriodPointer previousPeriod, StageTimePeriod activePeriod)
	{
		StageTimeDirection foundInSpline = null;
		if (activePeriod.spline == previousPeriod.Current.spline)
		{
			foundInSpline = GetPreviousDirection(previousPeriod);
		}
		if (foundInSpline == null) {
			return SplineNetworkManager
				.FindFirstDirectionAtOrAfterSplinePositionForController(
					activePeriod.spline,
					activePeriod.final.offset,
					this);
		} else {
			return SplineNetworkManager.GetNextDirectionOnSameSpline(foundInSpline, this);
		}
	}
	
	/// <summary>
	/// True only when the direction sits at the spline end, has no later direction on its spline,
	/// and no connector follows the period's final offset.
	/// </summary>
	public bool IsFinalDirection(StageTimePeriod currentPeriod, StageTimeDirection lastDirection)
	{
		return lastDirection.splinePosition.IsAtSplineEnd() &&
			null == SplineNetworkManager
				.GetNextDirectionOnSameSpline(lastDirection, this) &&
			null == SplineNetworkManager
				.FindFirstConnectorAfterSplinePosition(
					currentPeriod.spline,
					currentPeriod.final.offset
				);
	}
	
	#endregion
	
	#region changers
	
	/// <summary>
	/// Ends the active period at the current virtual time and offset, then starts a zero-length
	/// period at the new position.
	/// </summary>
	public void BranchToNewSpline(SplinePosition newPosition)
	{
		var current = periods.Current;
		
		current.final.time = GetVirtualTime();
		current.final.offset = splineObject.splinePosition.offset;
		
		// The edited value is assigned back before InitNextPeriod reads the current period to
		// derive the next one.
		periods.Current = current;
		
		Debug.LogFormat(this, "{0}.BranchToNewSpline() at {1}",
			name,
			current.final.time
		);
		var newPeriod = periods.GetCurrentPointer().InitNextPeriod();
		
		newPeriod.spline = newPosition.spline;
		newPeriod.initial.offset = newPosition.offset;
		newPeriod.final.offset = newPosition.offset;
		
		periods.PushPeriod(newPeriod);
	}
	
	/// <summary>
	/// Replaces the whole history with one initial period; the object itself is moved by the next
	/// PlayMode_Update.
	/// </summary>
	public void RestartAtNewSpawnMarker(SplineObject newSpawnMarker)
	{
		var period = CreateInitialPeriod(newSpawnMarker);
		periods.Reset(period);
	}
	
	/// <summary>
	/// When a connector sits at the new period's start offset, the period is moved to the
	/// connector's outbound spline as a zero-length period; otherwise it is returned unchanged, and
	/// GenerateFollowingPeriod sets its final offset.
	/// </summary>
	StageTimePeriod InitialiseFollowingPeriodWithConnector(PeriodPointer previousPeriod)
	{
		var followingPeriod = previousPeriod.InitNextPeriod();
		
		var connector = SplineNetworkManager.FindConnectorAtSplinePosition(
			followingPeriod.spline,
			followingPeriod.initial.offset
		);
		
		if (connector == null) {
			// spline is final spline and should terminate
			return followingPeriod;
			
		} else {
			SplinePosition connectorToSpline = connector.GetOutboundSplinePositionForController(this);
			if ( ! connectorToSpline.IsValid()) {
				Debug.LogErrorFormat(
					connector,
					"Connector[{1}] for {0} goes to NULL",
					name,
					connector.name
				);
				
				return followingPeriod;
			}
			#region 1/2.InitSplineFromPosition
			
			followingPeriod.spline = connectorToSpline.spline;
			followingPeriod.initial.offset = connectorToSpline.offset;
			followingPeriod.final.offset = connectorToSpline.offset;
			#endregion
			
			return followingPeriod;
		}
	}
		
	/// <summary>
	/// A period with a direction lets that direction produce its successor. Otherwise the successor
	/// crosses any connector, then ends at whichever comes first: the next direction's approach
	/// offset or the next connector. For example, an approach of 4 and a connector at 10 end the
	/// period at 4 and carry the direction; an approach of 12 ends it at 10. With neither, the
	/// period runs to the spline end.
	/// </summary>
	public StageTimePeriod GenerateFollowingPeriod(PeriodPointer previousPeriodPointer)
	{
		if ( ! (
			previousPeriodPointer.IsValid()
			&& previousPeriodPointer.Current.final.time < float.MaxValue)) {
			return default;
		}
			
		if (previousPeriodPointer.Current.direction != null)
		{
			var nextDirectionPeriod = previousPeriodPointer.Current.direction.GenerateNextPeriod(
				previousPeriodPointer,
				this
			);
			
			if ( ! nextDirectionPeriod.IsValid()) {
				Debug.LogErrorFormat(
					previousPeriodPointer.Current.direction,
					"Generated an invalid period: calculated End Offset:{1}\n{0}",
					nextDirectionPeriod.ToString(this),
					nextDirectionPeriod.final.offset
				);
			}
			
			return nextDirectionPeriod;
		}
		
		var followingPeriod = InitialiseFollowingPeriodWithConnector(previousPeriodPointer);
		
		#region 2/2.SetFinalOffsetForNextPeriod
		
		float nextConnectorOffset;
		var nextConnector = GetNextConnector(
			followingPeriod.initial_pos,
			out nextConnectorOffset);
		
		var nextDirection = GetNextStageTimeDirection(
			previousPeriodPointer,
			followingPeriod);
			
		// On a spline with AutoClose set, a direction lying behind the start offset is dropped
		// while a connector exists, so the connector ends the period instead.
		if (
			nextConnector != null
			&& nextDirection != null
			&& nextDirection.spline.AutoClose
			&& nextDirection.splineOffset < followingPeriod.initial.offset
		) {
			nextDirection = null;
		}
		
		if (nextDirection == null && nextConnector == null) {
			// spline is not terminating at a connector, it terminates at the END
			// point with infinite time and duration
			return GenerateFinalSplinePeriod(followingPeriod);
		}
		
		if (nextDirection != null && nextDirection.approachOffset < nextConnectorOffset) {
			followingPeriod.direction = nextDirection;
			var tempPeriod = followingPeriod.WithFinalOffset(nextDirection.approachOffset);
			return tempPeriod;
		}

		// Connector offsets above 99999 are logged and treated as if no connector existed.
		if (nextConnectorOffset > 99999f) {
			Debug.LogErrorFormat(
				this,
				"{1} offset ({0}) is BOGUS",
				nextConnectorOffset,
				nextConnector.name
			);

			return GenerateFinalSplinePeriod(followingPeriod);
		}
		
		return followingPeriod.WithFinalOffset(nextConnectorOffset);
		#endregion
	}
	
	/// <summary>
	/// A start at or past the spline's Length yields a stationary, endless period with zeroed
	/// speed, animation and speed index; otherwise the period runs to the spline's Length.
	/// </summary>
	StageTimePeriod GenerateFinalSplinePeriod(StageTimePeriod followingPeriod)
	{
		if (followingPeriod.initial.offset >= followingPeriod.spline.Length) {
			followingPeriod.final.offset = followingPeriod.initial.offset;
			followingPeriod.final.time = float.MaxValue;
			followingPeriod.final.speed = 0;
			followingPeriod.final.animationIdentifier = 0;
			followingPeriod.final.movementSpeedIndex = 0;
			
			return followingPeriod;
			
		} else {
			var tempPeriod = followingPeriod.WithFinalOffset(followingPeriod.spline.Length);
			return tempPeriod;
		}
	}
	
	/// <summary>
	/// Walks back while the pointer has a previous period, stays on the same spline and starts no
	/// later than the reference period's final offset, for up to 30 steps. It returns the first
	/// direction it meets; the first period in history is never inspected.
	/// </summary>
	StageTimeDirection GetPreviousDirection(PeriodPointer period)
	{
		int limit = 30;
		
		// look backwards to initial period
		PeriodPointer pointer = period;
		while (pointer.HasPrevious()
			&& pointer.Current.spline == period.Current.spline
			&& pointer.Current.initial.offset <= period.Current.final.offset
			&& --limit >= 0)
		{
			if (pointer.Current.direction != null) {
				return pointer.Current.direction;
			}
			
			pointer = pointer.Previous;
		}
		
		return null;
	}
	#endregion
	
	#region queries
		
	/// <summary>
	/// Returns the time at which the controller is at the given position: it checks the current
	/// period, then the history, then up to 100 generated future periods; -1 means not found or no
	/// history.
	/// </summary>
	public float CalculateStageTimeAtSplinePosition(SplinePosition splinePos)
	{
		const int loopLimit = 100;
		
		if (periods != null) {
			// first, look for correct time frame
			// remember you can be overlapping around the beginning / end of loops
			if ( currentPeriod.Contains(splinePos))
			{
				// the state is correct
				return CalculateStageTimeWithinPeriod(currentPeriod, splinePos.offset);
			}
			else if ( splinePos.spline != currentPeriod.spline
					|| splinePos.offset <= currentPeriod.final.offset)
			{
				// hard look backwards
				using (new D.Profiler("CalculateStageTimeAtSplinePosition backwards loop check"))
				{
					// then look backwards in history
					for (int i = periods.activeIndex; i >= 0; --i)
					{
						var period = periods.Get(i);
						if (period.Contains(splinePos))
						{
							return CalculateStageTimeWithinPeriod(period, splinePos.offset);
						}
					}
				}
			}
			
			
			// you didn't find it, hard searching forwards
			int limit = loopLimit;

			PeriodPointer pointer = periods.GetCurrentPointer();
			pointer = pointer.GenerateNext();
			while (pointer.IsValid()) {
				if (pointer.Current.Contains(splinePos)) {
					return CalculateStageTimeWithinPeriod(pointer.Current, splinePos.offset);
				}
				
				pointer = pointer.GenerateNext();
				
				if (--limit < 0) {
					break;
				}
			}
		}
		
		// you're perpetually out of position :(
		return -1f;
	}
	
	/// <summary>
	/// For constant speed, an offsetDelta of 3 over a distance of 6 with a duration of 2 gives
	/// ratio 0.5 and a time of 1 past the start, after an optional curve remaps the ratio. With
	/// acceleration 1, initial speed 2 and offsetDelta 6, sqrt(12 + 4) = 4 and (4 - 2) / 1 = 2,
	/// which checks against 2·2 + ½·1·2² = 6.
	/// </summary>
	float CalculateStageTimeWithinPeriod(StageTimePeriod period, float splineOffset)
	{
		float timeDelta;
		
		float offsetDelta = splineOffset - period.initial.offset;

		if (
			splineOffset == period.initial.offset
			|| period.initial.speed == 0f && period.final.speed == 0f
			|| period.final.time >= float.MaxValue
		) {
			//  the Controller is not moving on this spline / it is final position
			timeDelta = 0f;
		}
		else if (period.speedDelta == 0)
		{
			// the Controller is travelling at a constant speed
			float ratio = offsetDelta / period.distance;

			if (period.inverseRootMotionOverride != null) {
				ratio = period.inverseRootMotionOverride.Evaluate(ratio);
			}

			timeDelta = Mathf.Lerp(0f, period.duration, ratio);
		}
		else
		{
			// the Controller has a NON 0 acceleration or deceleration
			
			// then you want to solve for 't' in the quadradic formula
			// p = vt + 1/2at^2
			// t = (-v +- sqrt( v^2 + 2ap )) / a
			timeDelta = (Mathf.Sqrt(2 * period.acceleration * offsetDelta + (period.initial.speed * period.initial.speed)) - period.initial.speed) / period.acceleration;
		}
						
		return timeDelta + period.initial.time;
	}

	#endregion

	#region time blockers

	/// <summary>
	/// Does nothing outside play mode; otherwise it moves the forwards block to the nearest
	/// upcoming blocker time, or releases it when none is found.
	/// </summary>
	public void UpdateStageTimeMax(
		/* currentTime */
		float baseStageTime
	)
	{
		if ( ! Application.isPlaying) {
			return;
		}

		float blockOffset;
		var block = GetForwardsBlock(baseStageTime, out blockOffset);
		if (block == null) {
			ClearForwardsBlock();
		} else {
			UpdateForwardsBlock(blockOffset, block.blockTime);
		}
	}
	
	public void UpdateStageTimeMin(
		/* currentTime */
		float baseStageTime
	)
	{
		if ( ! Application.isPlaying) {
			return;
		}
		
		float blockOffset;
		var block = GetBackwardsBlock(baseStageTime, out blockOffset);
		if (block == null) {
			ClearBackwardsBlock();
		} else {
			UpdateBackwardsBlock(blockOffset, block.blockTime);
		}
	}
	
	/// <summary>
	/// The first call creates the block; later calls move it, keeping the soft time one span before
	/// the hard time, so a hard time of 10 with a span of 1.5 gives a soft time of 8.5.
	/// </summary>
	void UpdateForwardsBlock(float hardBlockTime, float timeSpan)
	{
		if (forwardsBlock == null) {
			forwardsBlock = SingletonMonoBehaviour<StageTimeBlockers>.instance.CreateTimeBlock(
				GetTimeType(),
				Direction.Forwards,
				hardBlockTime,
				timeSpan
			);
			
		} else {
			forwardsBlock.hardBlockTime = hardBlockTime;
			forwardsBlock.softBlockTime = hardBlockTime - timeSpan;
		}
	}
	
	void UpdateBackwardsBlock(float hardBlockTime, float timeSpan)
	{
		if (backwardsBlock == null) {
			backwardsBlock = SingletonMonoBehaviour<StageTimeBlockers>.instance.CreateTimeBlock(
				GetTimeType(),
				Direction.Backwards,
				hardBlockTime,
				timeSpan
			);
			
		} else {
			backwardsBlock.hardBlockTime = hardBlockTime;
			// Backwards blocks mirror this, with the soft time one span after the hard time.
			backwardsBlock.softBlockTime = hardBlockTime + timeSpan;
		}
	}
	
	void ClearForwardsBlock()
	{
		if (forwardsBlock != null) {
			// The singleton may already be gone during teardown; the handle is cleared either way.
			if (SingletonMonoBehaviour<StageTimeBlockers>.instance != null) {
				SingletonMonoBehaviour<StageTimeBlockers>.instance.RemoveBlock(
					GetTimeType(),
					forwardsBlock
				);
			}
			forwardsBlock = null;
		}
	}
	
	void ClearBackwardsBlock()
	{
		if (backwardsBlock != null) {
			if (SingletonMonoBehaviour<StageTimeBlockers>.instance != null) {
				SingletonMonoBehaviour<StageTimeBlockers>.instance.RemoveBlock(
					GetTimeType(),
					backwardsBlock
				);
			}
			backwardsBlock = null;
		}
	}
	
	/// <summary>
	/// Picks the earliest block time at or after now among active, non-backwards blockers on the
	/// current spline; a blocker that is not found reports float.MaxValue and can never win.
	/// </summary>
	StageTimeBlocker GetForwardsBlock(float baseStageTime, out float stageTimeMax)
	{
		StageTimeBlocker found = null;
		stageTimeMax = float.MaxValue;
		
		var currentBlockers = SplineNetworkManager.GetBlockersOnSpline(currentPeriod.spline);
		
		for (int i = 0; i < currentBlockers.Count; i++) {
			var blocker = currentBlockers[i];
			
			if ( ! blocker.IsActiveForController(this)) {
				continue;
			}
			
			if (blocker.blockDirection == Direction.Backwards) {
				continue;
			}
			
			var stageTimeBlock = FindBlockerTimeInNearFuture(blocker, baseStageTime);
			
			if (stageTimeBlock >= baseStageTime && stageTimeBlock < stageTimeMax) {
				stageTimeMax = stageTimeBlock;
				found = blocker;
			}
		}
		
		return found;
	}
	
	/// <summary>
	/// Picks the latest block time in (0, now] among active, non-forwards blockers on the current
	/// spline; not-found results of float.MinValue, and times at or below 0, are never chosen.
	/// </summary>
	StageTimeBlocker GetBackwardsBlock(float baseStageTime, out float stageTimeMin)
	{
		StageTimeBlocker found = null;
		stageTimeMin = 0f;
		
		var currentBlockers = SplineNetworkManager.GetBlockersOnSpline(currentPeriod.spline);
		
		for (int i = 0; i < currentBlockers.Count; i++) {
			var blocker = currentBlockers[i];
			
			if ( ! blocker.IsActiveForController(this)) {
				continue;
			}
			
			if (blocker.blockDirection == Direction.Forwards) {
				continue;
			}
			
			var stageTimeBlock = FindBlockerTimeInRecentHistory(blocker, currentPeriod.initial.time);
			
			if (stageTimeBlock > stageTimeMin && stageTimeBlock <= baseStageTime) {
				stageTimeMin = stageTimeBlock;
				found = blocker;
			}
		}
		
		return found;
	}
	
	float FindBlockerTimeInNearFuture(StageTimeBlocker blocker, float currentTime)
	{
		// With a current time of 10 and a blocker offset of 0.5, the forwards scan reaches periods
		// up to the one that covers 13.5.
		float lookAheadTime = currentTime + MAX_BLOCK_SIZE + blocker.stageTimeOffset;
		var pointer = periods.GetCurrentPointer();
		
		// Earlier periods that start after currentTime minus the offset are checked first, so a
		// blocker just passed can still yield a time.
		while (pointer.Current.initial.time > currentTime - blocker.stageTimeOffset &&
			pointer.HasPrevious()) {
			pointer = pointer.Previous;

			if (pointer.Current.Contains(blocker.splinePosition)) {
				return CalculateStageTimeWithinPeriod(pointer.Current, blocker.splineOffset)
					+ blocker.stageTimeOffset;
			}
		}
		
		var firstPeriodIndex = periods.activeIndex;
		var lastPeriodIndex = periods.GetIndexOfPeriodAheadInTime(lookAheadTime);

		for (int i = firstPeriodIndex; i <= lastPeriodIndex; ++i)
		{
			var period = periods[i];
			if (period.Contains(blocker.splinePosition)) {
				return CalculateStageTimeWithinPeriod(period, blocker.splineOffset)
					+ blocker.stageTimeOffset;
			}
		}

		return float.MaxValue;
	}
	
	/// <summary>
	/// Scans from the active period back to the one that covers currentTime − 3 − offset (6.5 for
	/// 10 and 0.5), newest first, and returns float.MinValue when no period contains the blocker.
	/// </summary>
	float FindBlockerTimeInRecentHistory(StageTimeBlocker blocker, float currentTime)
	{
		float lookBehindTime = currentTime - MAX_BLOCK_SIZE - blocker.stageTimeOffset;
		var firstPeriodIndex = periods.GetIndexOfPeriodBackInTime(lookBehindTime);
		var lastPeriodIndex = periods.activeIndex;
		
		for (int i = lastPeriodIndex; i >= firstPeriodIndex; --i)
		{
			var period = periods[i];
			if (period.Contains(blocker.splinePosition)) {
				return CalculateStageTimeWithinPeriod(period, blocker.splineOffset)
					+ blocker.stageTimeOffset;
			}
		}
		
		return float.MinValue;
	}
	#endregion
	
	// Message Listeners
	#region Event Listeners
	
	public void OnDirectionActivated(StageTimeDirection direction)
	{
		// The && binds tighter than ||, so the last clause means the same spline with the period
		// reaching to within one unit of the direction's approach offset.
		if (currentPeriod.Contains(direction.splinePosition)
			|| currentPeriod.direction == direction
			|| currentPeriod.spline == direction.spline
				&& currentPeriod.final.offset >= direction.approachOffset - 1
		) {
			RecalculateCurrentPeriod();
		}
		
	}
	
	public void OnDirectionDeactivated(StageTimeDirection direction)
	{
		// The current period is regenerated only if a previous period without a direction exists;
		// otherwise it is cut off at the present virtual time.
		if (currentPeriod.direction == direction) {
			if (currentPeriodPtr.HasPrevious()
				&& currentPeriodPtr.Previous.Current.direction == null
			) {
				RecalculateCurrentPeriod();
			} else {
				var current = periods.Current;
				current.final.time = GetVirtualTime();
	
				periods.Current = current;
			}
		}
		
	}
	
	public void OnStageTimeBlockerActivated(StageTimeBlocker blocker)
	{
		UpdateStageTimeMax(GetVirtualTime());
		UpdateStageTimeMin(GetVirtualTime());
	}
	
	public void OnStageTimeBlockerDeactivated(StageTimeBlocker blocker)
	{
		UpdateStageTimeMax(GetVirtualTime());
		UpdateStageTimeMin(GetVirtualTime());
	}
	#endregion
	
	/// <summary>
	/// Searches the history first, then the generated future; an invalid default pointer means
	/// neither contains the direction.
	/// </summary>
	public PeriodPointer GetPeriodForStageDirection(StageTimeDirection direction)
	{
		PeriodPointer target = FindDirectionInHistroy(direction);
		if ( ! target.IsValid()) {
			target = FindDirectionInFuture(direction);
		}
		return target;
	}
	
	/// <summary>
	/// Follows up to 100 generated periods from the current one; the error is logged when that
	/// limit runs out.
	/// </summary>
	public PeriodPointer FindDirectionInFuture(StageTimeDirection direction)
	{
		PeriodPointer target = periods.GetCurrentPointer();
		
		int limit = 100;
		
		while (target.IsValid()) {
			if (target.Current.direction == direction) {
				return target;
			}
			
			target = target.GenerateNext();
			
			if (--limit < 0) {
				Debug.LogErrorFormat(this,
					"FAILED LOOP FindDirectionInFuture looped 100 times. LOOKING forwards-> - {0}",
					target.Current
				);
				break;
			}
		}
		
		return default;
	}
	
	/// <summary>
	/// The loop stops at the first period, which has no previous, so the check after it covers that
	/// period.
	/// </summary>
	public PeriodPointer FindDirectionInHistroy(StageTimeDirection direction)
	{
		PeriodPointer target = periods.GetCurrentPointer();
		
		while (target.HasPrevious()) {
			if (target.Current.direction == direction) {
				return target;
			}
			
			target = target.Previous;
		}
		
		if (target.Current.direction == direction) {
			return target;
		}
		
		return default;
	}
}
