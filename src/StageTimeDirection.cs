/*
 * Provides the base for spline objects that script a controller's motion as a linked chain of
 * StageTimePeriods, together with the RotationData value type the periods carry. Subclasses build
 * the first period and each later one. GenerateNextPeriod wraps that later step and records, for
 * each controller, the end times of the run of periods this direction produced. Activation and
 * deactivation are passed on to every controller on the spline. GetPeriodIndex and
 * GetPreviousPeriodBeforeThis walk the chain backward by direction to find a period's place within
 * this direction's run and the period just before that run.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public struct RotationData
{
	public enum Type 
	{
		RelativeToSpline,
		RelativeToNode,
		RelativeToNodeIN,
		RelativeToNodeOUT,
		Absolute,
	}
	[SerializeField]
	private Type _type;
	[SerializeField]
	private float _value;
	public RotationData(Type type, float value) { _type = type; _value = value; }
	public Type type{ get { return _type; } }
	public float value { get { return _value; } }

	public override string ToString()
	{
		return string.Format("[{0}:{1}]", type, value);
	}
}
public abstract class StageTimeDirection : ControllerActivatedSplineObject
{
	public abstract StageTimePeriod GenerateInitialPeriod(StageTimeObjectController controller);
	protected abstract StageTimePeriod InternalGenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller);

	[SerializeField, HideInInspector ]
	[FormerlySerializedAs("customName")]
	protected string _customName = string.Empty;
	[SerializeField, HideInInspector]
	private float _approachDistance = 0.5f;
	[SerializeField, HideInInspector]
	private float _leaveDistance = 0.5f;
	/// <summary>
	/// Maps each controller to the end times of the latest run of periods this direction built for
	/// it, with the oldest first.
	/// </summary>
	private Dictionary<StageTimeObjectController, List<float>> cachedPeriodTimers = new Dictionary<StageTimeObjectController, List<float>>();
	/// <summary>
	/// Scratch list shared by every call to UpdateCachedListForController; its contents are copied
	/// before they are stored.
	/// </summary>
	private List<float> tmpCacheList = new List<float>();

	public string customName{ get { return _customName; } set { _customName = value; } } 
	/// <summary>
	/// The base window runs approachDistance before splineOffset and is clamped at 0;
	/// LocomotionTransition widens it from its entry point.
	/// </summary>
	public virtual float approachOffset { get { return Mathf.Max(0, splinePosition.offset - approachDistance); } }
	public virtual float leaveOffset
	{
		get
		{
			SplinePosition splinePos = splinePosition;
			return Mathf.Min(splinePos.spline.Length, splinePosition.offset + leaveDistance);
		}
	}
	public float GetLastCalculatedTime(StageTimeObjectController controller, int index)
	{
		// Returns -1 when the controller has no cached run or the index is past its end.
		if (cachedPeriodTimers.ContainsKey(controller) && index < cachedPeriodTimers[controller].Count)
		{
			return cachedPeriodTimers[controller][index];
		}
		return -1.0f;
	}
	/// <summary>
	/// The setter clamps negative distances to 0, so offsets never move the wrong way.
	/// </summary>
	public float approachDistance { get { return _approachDistance; } set { _approachDistance = Mathf.Max(value, 0.0f); } }
	public float leaveDistance { get { return _leaveDistance; } set { _leaveDistance = Mathf.Max(value, 0.0f); } }
	
	// METHODS ========================================================================
	public override void PlayMode_Initialise()
	{
		base.PlayMode_Initialise();
	}
	public override void PlayMode_Link()
	{
		base.PlayMode_Link();
	}
	public override void PlayMode_Update()
	{
		base.PlayMode_Update();
	}
	protected override void Activated()
	{
		List<StageTimeObjectController> controllers = SplineNetworkManager.GetControllersOnSpline(spline);
		foreach (StageTimeObjectController controller in controllers)
		{
			controller.OnDirectionActivated(this);
		}
	}
	protected override void Deactivated()
	{
		List<StageTimeObjectController> controllers = SplineNetworkManager.GetControllersOnSpline(spline);
		foreach (StageTimeObjectController controller in controllers)
		{
			controller.OnDirectionDeactivated(this);
		}
	}
	public void UpdateController()
	{
		// Sends the current activation state again to every controller on the spline.
		if (isActivated) { Activated(); } 
		else 	{ Deactivated(); }
	}

	public int GetPeriodIndex(PeriodPointer period)
	{
		int i = 0;
		// Counts how many periods directly before the given one also belong to this direction. For
		// a chain [other, this, this] with the pointer on the last period, the result is 1.
		while (period.HasPrevious() && period.Previous.Current.direction == this)
		{
			period = period.Previous;
			++i;
		}
		return i;
	}
	public StageTimePeriod GetPreviousPeriodBeforeThis(PeriodPointer period)
	{
		// Returns the first earlier period owned by another direction. It returns a default
		// StageTimePeriod when there is none, and callers test that case with IsValid or
		// IsNullOrDefault.
		while (period.HasPrevious())
		{
			period = period.Previous;
			StageTimePeriod prev = period.Current;
			if (prev.direction != this)
			{
				return period.Current;
			}
		}
		return new StageTimePeriod();
	}
	public StageTimePeriod GenerateNextPeriod(PeriodPointer previous, StageTimeObjectController controller)
	{
		StageTimePeriod nextPeriod = InternalGenerateNextPeriod(previous, controller);
		UpdateCachedListForController(previous, nextPeriod, controller);
		return nextPeriod;
	}
	private void UpdateCachedListForController(PeriodPointer previous, StageTimePeriod period, StageTimeObjectController controller)
	{
		tmpCacheList.Clear();
		List<float> tempList = tmpCacheList;
		// The new period's end time goes in first, then each earlier period of this run is
		// inserted at the front, so the list reads oldest to newest.
		tempList.Add(period.final.time);
		// The walk relies on meeting a period from another direction before the chain runs out.
		while (previous.Current.direction == this)
		{
			tempList.Insert( 0, previous.Current.final.time );
			previous = previous.Previous;
		}

		if (cachedPeriodTimers.ContainsKey(controller))
		{
			List<float> selectedList = cachedPeriodTimers[controller];
			// The stored list is refilled in place rather than replaced, so references to it that
			// are already held stay current.
			if (IsNewListBetter(selectedList, tempList))
			{
				selectedList.Clear();
				for (int i = 0; i < tempList.Count; ++i)
				{
					selectedList.Add(tempList[i]);
				}
				cachedPeriodTimers[controller] = selectedList;
			}
		}
		else
		{
			cachedPeriodTimers.Add(controller, new List<float>(tempList));
		}
	}
	private bool IsNewListBetter( List<float> prev, List<float> list)
	{
		// A longer list always wins. Otherwise a shared index must differ beyond MathUtils.Almost:
		// against [1,2,3], the list [1,2] loses while [1,2.5] wins.
		if (list.Count > prev.Count)
		{
			return true;
		}
		for (int i = 0; i < list.Count && i < prev.Count; ++i )
		{
			if (MathUtils.Almost(list[i], prev[i]) == false)
			{
				return true;
			}
		}
		return false;
	}
	private List<float> GetControllerTimings(StageTimeObjectController controller)
	{
		// Creates an empty timing list the first time a controller is asked about.
		if (cachedPeriodTimers.ContainsKey(controller) == false)
		{
			cachedPeriodTimers.Add(controller, new List<float>());
		}
		return cachedPeriodTimers[controller];
	}
}
