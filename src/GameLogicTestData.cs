using System;
using UnityEngine;

[Serializable]
public class GameLogicTestData
{
	/// <summary>
	/// What context this test belongs to.
	/// </summary>
	public UnityEngine.Object context;

	public enum TestType
	{
		TestTimeAtSplinePosition,
		TestPositionAtTime
	}
	
	/// <summary>
	/// A position on the Spline for a given StageTimeObjectController
	/// </summary>
	[Serializable]
	public struct ControllerPosition : ISplinePositionAccessor
	{
		public StageTimeObjectController controller;

		// The position to test at.
		public SplinePosition splinePos;
		// This timeoffset will be added to splinePos's time.
		public float timeOffset;

		/// <summary>
		/// Copies the controller's current spline position; the controller and its splineObject
		/// must be non-null.
		/// </summary>
		public ControllerPosition(StageTimeObjectController controller)
		{
			this.controller = controller;
			this.splinePos = controller.splineObject.splinePosition;
			this.timeOffset = 0;
		}
		
		// ISplinePositionAccessor
		public bool CanEditPosition()
		{
			return true; 
		}

		public SplinePosition splinePosition
		{
			get { return splinePos; }
			set { splinePos = value; }
		}

		// Calculate the Time value for this particular controller at the current splinePosition.
		public float GetTimeFromPosition()
		{
			// The offset is added after converting position to stage time, so it shifts the time,
			// not the position.
			float time = controller.CalculateStageTimeAtSplinePosition(splinePos);
			return time + timeOffset;
		}
	}
	
	public float leeway = .5f;
	public ControllerPosition key;
	public ControllerPosition[] matches;
	public TestType testType;

	/// <summary>
	/// The first entry becomes the key and the rest become matches. With an empty array the key
	/// stays default and there are no matches; Max keeps the length from going to -1.
	/// </summary>
	public GameLogicTestData(UnityEngine.Object context, ControllerPosition[] tests, float leeway = .5f)
	{
		this.context = context;
		this.leeway = leeway;
		if (tests.Length > 0)
			key = tests[0];
		// For example, 4 tests give 3 matches, filled from tests[1..3].
		matches = new ControllerPosition[Mathf.Max(tests.Length - 1, 0)];
		for (int i = 1; i < tests.Length; i++)
		{
			ref var position = ref matches[i - 1];
			position = tests[i];
		}
	}
	
	/// <summary>
	/// Every controller starts at its current spline position with no time offset.
	/// </summary>
	public GameLogicTestData(UnityEngine.Object context, StageTimeObjectController key, StageTimeObjectController[] matchControllers, float leeway = .5f)
	{
		this.context = context;
		this.key = new ControllerPosition(key);
		matches = new ControllerPosition[matchControllers.Length];
		this.leeway = leeway;
		for (int i = 0; i < matches.Length; i++)
		{
			ref var position = ref matches[i];
			position = new ControllerPosition(matchControllers[i]);
		}
	}
}
