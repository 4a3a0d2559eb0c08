/*
 * Stores the chain of periods in a growable array. Slots 0 through activeIndex are committed;
 * later slots may hold periods generated ahead through PeriodPointer.GenerateNext. PushPeriod and
 * Pop move activeIndex. GetIndexOfPeriodBackInTime searches committed periods backwards, while
 * GetIndexOfPeriodAheadInTime asks the controller for new periods until the time is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageTimePeriodHistory
{
	private StageTimePeriod[] periods;

	public StageTimePeriodHistory( StageTimeObjectController controller, StageTimePeriod initial )
	{
		this.controller = controller;
		// Starts with 16 slots, holding the initial period at index 0.
		periods         = new StageTimePeriod[16];
		periods[0]      = initial;
		activeIndex     = 0;
	}

	public StageTimeObjectController controller { get; private set; }
	public int activeIndex { get; private set; }

	public int Count    => activeIndex + 1;
	public int Capacity => periods.Length;

	public StageTimePeriod this[int index]
	{
		get
		{
			return periods[index];
		}
		set
		{
			// A write is skipped when EnsureCapacity refuses to grow.
			if ( EnsureCapacity( index + 1 ) )
			{
				periods[index] = value;
			}
		}
	}

	public void Reset( StageTimePeriod initial )
	{
		periods[0]  = initial;
		activeIndex = 0;
	}

	public bool HasPrevious()
	{
		return activeIndex > 0;
	}

	public PeriodPointer GetCurrentPointer()
	{
		return new PeriodPointer( this, activeIndex );
	}

	public PeriodPointer GetPointer( int index )
	{
		return new PeriodPointer( this, index );
	}

	public StageTimePeriod Current
	{
		get
		{
			return this[activeIndex];
		}
		set
		{
			this[activeIndex] = value;
		}
	}

	public StageTimePeriod GetPrevious()
	{
		if ( activeIndex > 0 )
		{
			return periods[activeIndex - 1];
		}
		return default(StageTimePeriod);
	}

	public StageTimePeriod Get( int index )
	{
		if ( 0 <= index && index < periods.Length )
		{
			return periods[index];
		}
		return default(StageTimePeriod);
	}

	public void RegenerateCurrent()
	{
		// Rebuilds the active slot from the period before it.
		periods[activeIndex] = controller.GenerateFollowingPeriod( new PeriodPointer( this, activeIndex - 1 ) );
	}

	public void PushPeriod( StageTimePeriod newPeriod )
	{
		activeIndex += 1;
		// activeIndex advances even when the write is skipped.
		if ( EnsureCapacity( activeIndex + 1 ) )
		{
			periods[activeIndex] = newPeriod;
		}
	}

	public void Pop()
	{
		// The slot is not cleared, so the period stays there until it is overwritten.
		activeIndex -= 1;
	}

	public IEnumerable<StageTimePeriod> GetPeriods()
	{
		for ( int i = 0; i <= activeIndex; i++ )
		{
			yield return periods[i];
		}
	}

	public bool Any()
	{
		// False once Pop moves activeIndex below 0.
		return 0 <= activeIndex && activeIndex < periods.Length;
	}

	private bool EnsureCapacity( int cap )
	{
		// Returns false once the array holds more than 512 slots.
		if ( periods.Length > 512 )
		{
			return false;
		}
		if ( cap >= periods.Length )
		{
			// Grows to at least double the current size. For example, a request for 16 with 16
			// slots gives max(16, 32) = 32.
			int newSize = Mathf.Max( Mathf.NextPowerOfTwo( cap ), periods.Length * 2 );
			periods = ListUtils.AddSizeToArray<StageTimePeriod>( periods, newSize );
		}
		return true;
	}

	public int GetIndexOfPeriodBackInTime( float toTime )
	{
		int result = activeIndex;
		// Walks back while toTime is before each period's end and returns the earliest such period
		// in that run. If toTime is at or after the active period's end, activeIndex is returned.
		for ( int index = activeIndex; index >= 0; index-- )
		{
			StageTimePeriod period = periods[index];
			if ( toTime < period.final.time )
			{
				result = index;
			}
			else
			{
				break;
			}
		}
		return result;
	}

	public int GetIndexOfPeriodAheadInTime( float toTime )
	{
		PeriodPointer pointer = GetCurrentPointer();
		// Generates forward until a period starts at or after toTime, or ends at 99999 or later.
		// It stops with an error after more than 50 periods beyond activeIndex. The returned index
		// may lie beyond activeIndex.
		while ( toTime > pointer.Current.initial.time && pointer.Current.final.time < 99999.0f )
		{
			pointer = pointer.GenerateNext();
			int iterations = pointer.currentIndex - activeIndex;
			if ( iterations > 50 )
			{
				Debug.LogErrorFormat( controller, "{0} - Iterated {1} times forward in time from {2} to {3}",
					controller.name, iterations, Current.initial.time, toTime );
				break;
			}
		}
		return pointer.currentIndex;
	}
}
