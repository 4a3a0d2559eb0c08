/*
 * Marks a window on a spline and reports how strongly a spline position falls inside it. The
 * window is the time range of curve, scaled by sweetSpotSize and shifted to the marker's own
 * offset. Strength is the curve sampled at the position's distance from the marker divided by
 * sweetSpotSize. Positions on another spline are out of range with strength 0, and a strength of
 * 0.999 or more counts as fully on.
 */
using System;
using UnityEngine;

public class SplineMarker : SplineObject
{
	/// <summary>
	/// The default curve is 0 at ±0.7, rises to 1 by ±0.5 and stays at 1 between them. With
	/// sweetSpotSize 2, the marker reaches from offset−1.4 to offset+1.4 and is fully on from
	/// offset−1 to offset+1.
	/// </summary>
	public AnimationCurve curve = new AnimationCurve(new Keyframe(-0.7f, 0f), new Keyframe(-0.51f, 0.8f), new Keyframe(-0.5f, 1f), new Keyframe(0.5f, 1f), new Keyframe(0.51f, 0.8f), new Keyframe(0.7f, 0f));

	public float sweetSpotSize = 1f;

	public override void PlayMode_Update()
	{
		base.PlayMode_Update();
	}

	public bool IsInRange(SplineObject splineObject)
	{
		return IsInRange(splineObject.splinePosition);
	}

	public bool IsInRange(SplinePosition splinePos)
	{
		if (splinePos.spline == spline)
		{
			return GetRange().Contains(splinePos.offset);
		}
		return false;
	}

	public float GetStrengthOfObject(SplineObject splineObject)
	{
		return GetStrengthAtSplinePosition(splineObject.splinePosition);
	}

	public bool IsOnForObject(SplineObject splineObject)
	{
		return GetStrengthOfObject(splineObject) >= 0.999f;
	}

	public float GetStrengthAtSplinePosition(SplinePosition position)
	{
		if (IsInRange(position))
		{
			return GetStrengthAtOffset(position.offset);
		}
		return 0f;
	}

	private float GetStrengthAtOffset(float position)
	{
		if (GetRange().Contains(position) && sweetSpotSize > 0f)
		{
			float time = position - splineOffset;
			return curve.Evaluate(time / sweetSpotSize);
		}
		return 0f;
	}

	public float GetPercentageThroughSweetSpot(SplineObject splineObject)
	{
		return GetPercentageThroughSweetSpot(splineObject.splinePosition);
	}

	public float GetPercentageThroughSweetSpot(SplinePosition position)
	{
		if (position.spline == spline)
		{
			return GetPercentageThroughSweetSpot(position.offset);
		}
		return 0f;
	}

	private float GetPercentageThroughSweetSpot(float position)
	{
		if (sweetSpotSize > 0f)
		{
			float f = position - splineOffset;
			// Unlike strength, this is measured from the marker's offset, not from the window
			// start. Positions behind the marker clamp to 0, and one sweetSpotSize ahead gives 1.
			return Mathf.Clamp01(f / sweetSpotSize);
		}
		return 0f;
	}

	private float GetSpatialStrength(SplineObject splineObject)
	{
		if (splineObject != null)
		{
			if (splineObject.spline == spline)
			{
				return GetStrengthAtOffset(splineObject.splineOffset);
			}
			return 0f;
		}
		return 0f;
	}

	private bool IsOnAtPosition(float position)
	{
		return GetStrengthAtOffset(position) >= 0.999f;
	}

	public FloatRange GetRange()
	{
		return AnimationCurveUtils.Range(curve) * sweetSpotSize + splineOffset;
	}

	public FloatRange OpeningSoftArea(int steps = 10)
	{
		// Runs from where the curve begins to an estimate, taken from steps samples, of where it
		// first reaches 0.999. The result is mapped to spline offsets in the same way as GetRange.
		FloatRange floatRange = new FloatRange(AnimationCurveUtils.Range(curve).from, AnimationCurveUtils.EstimateFirstTimeAboveValue(curve, 0.999f, steps));
		return floatRange * sweetSpotSize + splineOffset;
	}

	public FloatRange ClosingSoftArea(int steps = 10)
	{
		// The mirror of OpeningSoftArea, running from the estimated last time at 0.999 to where
		// the curve ends.
		FloatRange floatRange = new FloatRange(AnimationCurveUtils.EstimateLastTimeAboveValue(curve, 0.999f, steps), AnimationCurveUtils.Range(curve).to);
		return floatRange * sweetSpotSize + splineOffset;
	}

	public SplinePosition FromPosition()
	{
		return SplinePositionUtils.WithOffset(splinePosition, GetRange().from);
	}

	public SplinePosition ToPosition()
	{
		return SplinePositionUtils.WithOffset(splinePosition, GetRange().to);
	}

	public SplinePosition StartSplinePosition()
	{
		// Returns the same position as FromPosition.
		return SplinePositionUtils.WithOffset(splinePosition, GetRange().from);
	}

	public SplinePosition EndSplinePosition()
	{
		return SplinePositionUtils.WithOffset(splinePosition, GetRange().to);
	}
}
