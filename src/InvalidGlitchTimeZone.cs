/*
 * When glitch time ends, this checks whether the controller's spline object lies inside a window
 * around this object's spline position. If it does, the end time is moved to the stage time at the
 * window edge on the controller's side. GetRange builds the window from inDistance and
 * outDistance, and CheckFudgePosition picks the edge. The disable handler then writes the new time
 * back through its ref parameter. The handler is subscribed only while the component is enabled.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SplineObject))]
public class InvalidGlitchTimeZone : MonoBehaviour, IEditModeBehaviour
{
	private SplinePosition GetPosition()
	{
		return this.position.splinePosition;
	}

	private FloatRange GetRange()
	{
		// The window is clamped to the spline's length: for example, splineOffset 0.5, inDistance
		// -1, outDistance 1 and length 10 give a range of 0 to 1.5.
		float from = Mathf.Max(0f, this.position.splineOffset + this.inDistance);
		float to = Mathf.Min(this.position.splineOffset + this.outDistance, this.position.spline.Length);
		return new FloatRange(from, to);
	}

	private void OnEnable()
	{
		AltTimeManager.OnDisabledGlitchTime += this.AltTimeManager_OnDisabledGlitchTime;
	}

	private void OnDisable()
	{
		AltTimeManager.OnDisabledGlitchTime -= this.AltTimeManager_OnDisabledGlitchTime;
	}

	private void AltTimeManager_OnDisabledGlitchTime(float glitchTime, ref float fixTime)
	{
		float fudgeOffset;
		if (this.CheckFudgePosition(out fudgeOffset))
		{
			float stageTime = this.controller.CalculateStageTimeAtSplinePosition(this.position.splinePosition.WithOffset(fudgeOffset));
			// A stage time of zero or less counts as no result, so fixTime keeps the value it came
			// in with.
			if (stageTime > 0f)
			{
				fixTime = stageTime;
			}
		}
	}

	private bool CheckFudgePosition(out float newPosition)
	{
		newPosition = 0f;
		FloatRange range = this.GetRange();
		SplinePosition position = this.GetPosition();
		// This applies only when the controller is on the same spline as this zone and its offset
		// falls inside the window. A controller before this object's offset gets range.from, and
		// any other controller gets range.to.
		if (this.controller.splineObject.spline == this.position.spline && range.Contains(this.controller.splineObject.splineOffset))
		{
			if (this.controller.splineObject.splinePosition.offset < position.offset)
			{
				newPosition = range.from;
			}
			else
			{
				newPosition = range.to;
			}
			return true;
		}
		return false;
	}

	[DefaultSelf]
	public SplineObject position;

	public StageTimeObjectController controller;

	[Range(-10f, 0f)]
	[SerializeField]
	[HideInInspector]
	public float inDistance = -1f;

	[Range(0f, 10f)]
	[SerializeField]
	[HideInInspector]
	public float outDistance = 1f;

	[CompactInEditor("In/Out", new string[]
	{
		"inDistance",
		"outDistance",
		"fun"
	})]
	public string fun = string.Empty;
}
