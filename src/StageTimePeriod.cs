/*
 * Describes motion along one spline between two Moments, each holding time, offset, speed,
 * animation phase and rotation. By default speed is assumed to change linearly over time, so
 * duration is distance divided by average speed and position integrates that speed. A root-motion
 * curve, when set, replaces this by mapping normalized time to normalized distance. InitNextPeriod
 * chains periods so that each starts where the last ended. The loop-time helpers turn progress
 * through a period into a looping animation phase.
 */
using System;
using UnityEngine;

[Serializable]
public struct StageTimePeriod
{
	public StageTimeDirection direction;
	public Spline             spline;
	public Moment             initial;
	public Moment             final;

	AnimationCurve _rootMotionOverride;
	AnimationCurve _inverseRootMotionOverride;
	
	/// <summary>
	/// Built lazily from the override and cleared whenever rootMotionOverride is assigned.
	/// </summary>
	public AnimationCurve inverseRootMotionOverride
	{
		get
		{
			if ( _inverseRootMotionOverride == null && _rootMotionOverride != null )
			{
				_inverseRootMotionOverride = _rootMotionOverride.GetInverseOfPositiveCurve( 10 );
			}
			
			return _inverseRootMotionOverride;
		}
	}

	public AnimationCurve rootMotionOverride
	{
		get
		{
			return _rootMotionOverride;
		}
		set
		{
			_rootMotionOverride = value;
			_inverseRootMotionOverride = null;
		}
	}
	
	public AnimationCurve  animationBlendCurve;

	/// <summary>
	/// Duration is negative if final precedes initial; acceleration is 0 for a zero duration.
	/// </summary>
	public float           duration                   => final.time - initial.time;
	public float           distance                   => final.offset - initial.offset;
	public float           speedDelta                 => final.speed - initial.speed;
	public float           acceleration               => duration != 0.0f ? speedDelta / duration : 0.0f;

	public StageTimePeriod( float time, SplinePosition position, float speed, int movementIndex )
	{
		direction    = null;
		spline       = position.spline;
		initial      = Moment.CreateNew();
		final        = Moment.CreateNew();
		_rootMotionOverride        = null;
		_inverseRootMotionOverride = null;
		animationBlendCurve        = null;
		// Both moments are equal, so the period starts with zero length. Rotation stays default,
		// identifier 0 and loop time 0.
		initial.time = final.time  = time;
		initial.offset = final.offset = position.offset;
		initial.speed = final.speed = speed;
		initial.movementSpeedIndex = final.movementSpeedIndex = movementIndex;
	}

	[Serializable]
	public struct Moment
	{
		public float         offset;
		public float         speed;
		public float         time;
		public int           movementSpeedIndex;
		public RotationData  rotation;

		// current animation identifier
		public int           animationIdentifier;
		public float         animationMovementLoopTime;

		/// <summary>
		/// The -1 values mark unset fields; identifier 0 is what PeriodPointer treats as unset.
		/// </summary>
		public static Moment CreateNew()
		{
			return new Moment()
			{
				offset                    = -1.0f,
				speed                     = -1.0f,
				time                      = -1.0f,
				movementSpeedIndex        = -1,
				animationIdentifier       = 0,
				animationMovementLoopTime = 0
			};
		}

		/// <summary>
		/// Moment is a struct, so returning it yields a copy.
		/// </summary>
		public static Moment CreateCopy(Moment moment)
		{
			return moment;
		}

		Quaternion GetRotation( SplinePosition position, RotationData.Type type )
		{
			// Node-relative types sample rotation near the nearest node, 0.1 before or after it
			// for IN and OUT. Absolute ignores the spline.
			switch ( type )
			{
				case RotationData.Type.RelativeToNode:
					return GetNodeOffsetRotation( position.WithOffset( offset ), 0.0f );
				case RotationData.Type.RelativeToNodeIN:
					return GetNodeOffsetRotation( position.WithOffset( offset ), -0.1f );
				case RotationData.Type.RelativeToNodeOUT:
					return GetNodeOffsetRotation( position.WithOffset( offset ), 0.1f );
				case RotationData.Type.Absolute:
					return Quaternion.identity;
				case RotationData.Type.RelativeToSpline:
				default:
					return position.GetRotation();
			}
		}

		static Quaternion GetNodeOffsetRotation( SplinePosition position, float offset )
		{
			SplineNode node = position.FindNearestSplineNode();
			// The node's PosInSpline is scaled by splineLength to compare it with the offset. Node
			// rotation is used only within 0.1 of the node; otherwise the spline rotation at the
			// position is used.
			if ( node != null && (node.Parameters[position.spline].PosInSpline * position.splineLength).Almost( position.offset, 0.1f ) )
			{
				if ( Mathf.Abs(offset) < 0.0001f )
				{
					return node.Rotation;
				}

				SplinePosition nodePosition = node.GetSplinePosition().AddOffset( offset );
				return nodePosition.Wrapped().GetRotation();
			}
			return position.GetRotation();
		}
		
		public Quaternion GetRotation( SplinePosition position )
		{
			Quaternion baseRotation = GetRotation( position, rotation.type );
			// Adds rotation.value degrees about world up, applied in the base rotation's local
			// frame.
			return baseRotation * Quaternion.AngleAxis( rotation.value, Vector3.up );
		}
	}

	public StageTimePeriod InitNextPeriod()
	{
		// Both moments copy this final, so the caller must set the new final values. The final
		// identifier and loop time are reset to placeholders, and direction and the curves start
		// null.
		StageTimePeriod nextPeriod           = new StageTimePeriod();
		nextPeriod.spline                    = spline;
		nextPeriod.initial                   = Moment.CreateCopy(final);
		nextPeriod.final                     = Moment.CreateCopy(final);
		nextPeriod.final.animationIdentifier = 0;
		nextPeriod.final.animationMovementLoopTime = -1.0f;
		nextPeriod.animationBlendCurve       = null;

		return nextPeriod;
	}

	/// <summary>
	/// Changes this period and returns a copy. A zero or backward distance collapses the duration
	/// to zero.
	/// </summary>
	public StageTimePeriod WithFinalOffset(float offset)
	{
		final.offset = offset;
		if (distance > 0.0f)
		{
			final.time = initial.time + CalculateDuration();
		}
		else
		{
			final.time       = initial.time;
		}
		return this;
	}

	/// <summary>
	/// For example, 4 units at speeds 1 and 3 average 2, giving 2 s.
	/// </summary>
	public float CalculateDuration()
	{
		if ( distance == 0.0f )
		{
			return 0.0f;
		}
		float avgSpeed = ( initial.speed + final.speed ) * 0.5f;
		return distance/avgSpeed;
	}

	public bool IsNullOrDefault()
	{
		// A null spline marks default periods, such as those returned for out-of-range history
		// slots.
		return null == spline;
	}

	public bool IsValid()
	{
		return !IsNullOrDefault();
	}

	public Quaternion InterpolateOrientation(float time)
	{
		// Near-zero duration uses the initial rotation at the start position.
		if (duration <= 0.0001f)
		{
			return initial.GetRotation(initial_pos);
		}

		SplinePosition position              = InterpolatePosition(time);

		// Both moments are evaluated at the same interpolated position, then blended by the time
		// ratio, or by the curve-mapped ratio when a curve is set.
		Quaternion     initialRotation       = initial.GetRotation( position );
		Quaternion     finalRotation         = final.GetRotation( position );

		float ratio = Mathf.Clamp01((time - initial.time)/ duration);
		if ( rootMotionOverride != null )
		{
			ratio = rootMotionOverride.Evaluate( ratio );
		}
		return Quaternion.Slerp( initialRotation, finalRotation, ratio );
	}

	public float GetInitialAnimationMovementLoopTime( CharacterData.AnimationData initialAnim, float ratio )
	{
		// Adds distance moved over movementDistance to the initial phase and wraps it. For
		// example, 0.9 + 0.4 / 2 = 1.1, which becomes 0.1.
		float distanceMoved = ConvertRatioToDistanceMoved( ratio );
		float movementDistance = initialAnim.movementDistance;
		if (movementDistance > 0.0f && !initialAnim.useRootMotionCurve )
		{
			float distanceRatio   = distanceMoved / movementDistance;
			float movementRatio   = initial.animationMovementLoopTime + distanceRatio;
			float result          = movementRatio%1.0f;

			return result;
		}
		else
		{
			// animation movement distance is somehow not determined. Just attempt to time-scale for approximation. At least blending is likely to appear smoother.
			// to be fair, this should happen only if time period is zero or animation has 0 delta distance. Which shouldn't happen on animations that have movement.
			float timeRatio       = (ratio * this.duration)/initialAnim.clipLength;
			float movementRatio   = initial.animationMovementLoopTime + timeRatio;
			return movementRatio%1.0f;
		}
	}

	/// <summary>
	/// Same split as above, but starts from a chosen phase instead of the initial one.
	/// </summary>
	public float CalculateFinalAnimLoopTimeFromDesiredStartTime( CharacterData.AnimationData finalAnim, float startAnimPoint )
	{
		float result;
		if (finalAnim.movementDistance > 0.0f && !finalAnim.useRootMotionCurve )
		{
			float distanceRatio   = distance / finalAnim.movementDistance;
			float movementRatio   = startAnimPoint + distanceRatio;
			result = movementRatio;
		}
		else
		{
			// animation movement distance is somehow not determined. Just attempt to time-scale for approximation. At least blending is likely to appear smoother.
			// to be fair, this should happen only if time period is zero or animation has 0 delta distance. Which shouldn't happen on animations that have movement.
			float timeRatio       = duration / finalAnim.clipLength;
			float movementRatio   = startAnimPoint + timeRatio;
			result = movementRatio;
		}

		// C# % keeps the dividend's sign, so adding 1 and taking % again maps -0.25 to 0.75.
		return ((result%1.0f)+1.0f)%1.0f;
	}

	/// <summary>
	/// Works backwards from the final phase by the distance still to go. For example, 0.2 − (2 −
	/// 1.5) / 1 = −0.3, which wraps to 0.7.
	/// </summary>
	public float GetFinalAnimationMovementLoopTime( CharacterData.AnimationData finalAnim, float ratio )
	{
		float result;
		if (finalAnim.movementDistance > 0.0f && !finalAnim.useRootMotionCurve )
		{
			float distanceMoved       = ConvertRatioToDistanceMoved( ratio );
			float distanceToMove      = distance - distanceMoved;

			float distanceRatio       = distanceToMove / finalAnim.movementDistance;
			float movementRatio       = final.animationMovementLoopTime - distanceRatio;
			result = movementRatio;
		}
		else
		{
			// animation movement distance is somehow not determined. Just attempt to time-scale for approximation. At least blending is likely to appear smoother.
			// to be fair, this should happen only if time period is zero or animation has 0 delta distance. Which shouldn't happen on animations that have movement.
			float timeRatio           = duration / finalAnim.clipLength;
			float remainingTimeRatio  = (1.0f - ratio)*timeRatio;
			float movementRatio       = final.animationMovementLoopTime - remainingTimeRatio;
			result = movementRatio;
		}
		return ((result%1.0f)+1.0f)%1.0f;
	}

	/// <summary>
	/// Without a curve, this integrates linearly changing speed. For example, speeds 1 to 3 over 2
	/// s at ratio 0.5 give (1 + 2) × 0.5 × 2 × 0.5 = 1.5.
	/// </summary>
	public float ConvertRatioToDistanceMoved( float ratio )
	{
		if ( rootMotionOverride != null )
		{
			return rootMotionOverride.Evaluate( ratio ) * distance;
		}
		else
		{
			float finalSpeed = Mathf.Lerp( initial.speed, final.speed, ratio );
			float avgSpeed = ( initial.speed + finalSpeed )*ratio * duration * 0.5f;
			return avgSpeed;
		}
	}

	public SplinePosition InterpolatePosition(float time)
	{
		if ( rootMotionOverride != null )
		{
			// The curve branch is unclamped, so curve values outside 0 to 1 place the object
			// before or past the period.
			float ratio = rootMotionOverride.Evaluate( (time - initial.time) / duration );
			float splineOffset = Mathf.LerpUnclamped( initial.offset, final.offset, ratio );
			return SplinePosition.WithOffset( spline, splineOffset );
		}
		else
		{
			// The linear branch clamps time to at least 0 and distance to the range [0, distance].
			time = Mathf.Max( 0.0f, time );
			float timeRatio = (time - initial.time) / duration;
			float distanceMoved = ConvertRatioToDistanceMoved( timeRatio );
			return initial_pos.AddOffset( Mathf.Clamp( distanceMoved, 0.0f, distance ) );
		}
	}

	private bool Contains(Spline spline, float splineOffset)
	{
		// Half-open range: final.offset belongs to the next period.
		return (this.spline == spline) && (initial.offset <= splineOffset) && (splineOffset < final.offset);
	}

	public bool Contains(SplinePosition splinePosition)
	{
		return Contains( splinePosition.spline, splinePosition.offset );
	}

	public bool ContainsTime(float time)
	{
		// Closed at both ends, so a boundary time matches two adjacent periods.
		return initial.time <= time && time <= final.time;
	}

	public SplinePosition initial_pos => SplinePosition.WithOffset(spline, initial.offset);
	public SplinePosition final_pos   => SplinePosition.WithOffset(spline, final.offset);

	public override string ToString()
	{
		return $"Period fromT:{initial.time} O:{initial.offset} to-> T:{final.time} O {final.offset}";
	}

	public string ToString( StageTimeObjectController controller )
	{
		return ToString();
	}
}
