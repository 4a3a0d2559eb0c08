/*
 * A value-type cursor that pairs a period history with an index. Reads go through list.Get, which
 * returns a default period when the index is out of range. Writes go through the history indexer,
 * which may grow the array. GenerateNext asks the controller for the period after this one and
 * stores it in the next slot without moving the history's activeIndex.
 * CalculatePeriodAnimationValues fills placeholder animation fields for periods 0 through this
 * index, in order.
 */
using UnityEngine;

public struct PeriodPointer
{
	public PeriodPointer( StageTimePeriodHistory list, int index )
	{
		this.list    = list;
		currentIndex = index;
	}

	public StageTimePeriodHistory list { get; private set; }
	public int currentIndex { get; private set; }

	public static implicit operator StageTimePeriod( PeriodPointer pp )
	{
		return pp.Current;
	}

	public bool IsValid()
	{
		// Also rejects slots holding a default period, which has a null spline.
		return list != null && 0 <= currentIndex && !Current.IsNullOrDefault();
	}

	public StageTimePeriod Current
	{
		get
		{
			return list.Get( currentIndex );
		}
		set
		{
			list[currentIndex] = value;
		}
	}

	public PeriodPointer Previous => new PeriodPointer( list, currentIndex - 1 );
	public PeriodPointer Next     => new PeriodPointer( list, currentIndex + 1 );

	public bool HasPrevious()
	{
		return currentIndex > 0;
	}

	public bool HasNext()
	{
		// Compares against Count, which is activeIndex + 1, so slots generated ahead of
		// activeIndex are not counted.
		return currentIndex < list.Count - 1;
	}

	public PeriodPointer GenerateNext()
	{
		// Overwrites whatever the next slot held.
		list[currentIndex + 1] = list.controller.GenerateFollowingPeriod( this );
		return Next;
	}

	public StageTimePeriod InitNextPeriod()
	{
		return Current.InitNextPeriod();
	}

	public void CalculatePeriodAnimationValues( CharacterData characterData )
	{
		if ( !IsValid() )
		{
			return;
		}
		// Forward order matters: each period reads the previous period's already-filled final loop
		// time.
		for ( int periodIndex = 0; periodIndex <= currentIndex; periodIndex++ )
		{
			CalculatePeriodAnimationValuesForPeriodIndex( periodIndex, characterData );
		}
	}

	private void CalculatePeriodAnimationValuesForPeriodIndex( int periodIndex, CharacterData characterData )
	{
		if ( periodIndex < 0 || periodIndex >= list.Count )
		{
			return;
		}

		StageTimePeriod        period  = list[periodIndex];
		StageTimePeriod.Moment initial = period.initial;
		StageTimePeriod.Moment final   = period.final;

		// An identifier of 0 and a negative loop time are the placeholders InitNextPeriod writes.
		if ( initial.animationIdentifier == 0 )
		{
			initial.animationIdentifier = characterData.MapMovementSpeedToAnimationIdentifier( initial.movementSpeedIndex );
		}
		if ( final.animationIdentifier == 0 )
		{
			final.animationIdentifier = characterData.MapMovementSpeedToAnimationIdentifier( final.movementSpeedIndex );
		}

		if ( initial.animationMovementLoopTime < 0.0f )
		{
			if ( periodIndex > 0 )
			{
				StageTimePeriod previousPeriod = list[periodIndex - 1];
				initial.animationMovementLoopTime = previousPeriod.final.animationMovementLoopTime;
			}
			else
			{
				initial.animationMovementLoopTime = 0.0f;
			}
		}

		// Final phase is the initial phase plus distance over movementDistance, not wrapped. For
		// example, 0.3 + 1.5 / 2 = 1.05. Duration over clipLength is used when the clip has no
		// distance.
		if ( final.animationMovementLoopTime < 0.0f )
		{
			final.animationMovementLoopTime = initial.animationMovementLoopTime;
			CharacterData.AnimationData animData = characterData.GetAnimation( final.animationIdentifier );
			if ( animData.movementDistance > 0.0f )
			{
				float distanceRatio = period.distance / animData.movementDistance;
				final.animationMovementLoopTime += distanceRatio;
			}
			else if ( period.duration > 0.0f )
			{
				float timeRatio = period.duration / animData.clipLength;
				final.animationMovementLoopTime += timeRatio;
			}
		}

		// Moment and period are structs, so the edited copies must be written back.
		period.initial     = initial;
		period.final       = final;
		list[periodIndex]  = period;
	}
}
