/*
 * Stores several recorded transform tracks in an asset, each sampled every step seconds.
 * GetClampedTime maps a playback time into playbackRange, which is given as fractions of duration,
 * by wrapping, ping-ponging or clamping. CalculateAtTime then interpolates one track at that time.
 * duration is only as current as the last UpdateDuration call, and the time mapping depends on it.
 */
using System;
using UnityEngine;

public class MultiRecordedStageTimePhysicsData : ScriptableObject
{
	[Serializable]
	public class QuantTxList
	{
		public QuantTx[] transforms;

		public QuantTxList(QuantTx[] txs)
		{
			transforms = txs;
		}

		/// <summary>
		/// Reports 0 for a null array instead of throwing.
		/// </summary>
		public int Length => transforms?.Length ?? 0;

		public QuantTx this[int index]
		{
			get => transforms[index];
			set => transforms[index] = value;
		}

		public QuantTx CalculateAtTime(float step, float time, bool looped = false)
		{
			return RecordedPhysicsHelper.CalculateAtTime(transforms, step, time, looped);
		}

		/// <summary>
		/// Discretely search for where the height for the first index below the given height is.
		/// </summary>
		public int FirstIndexBelow(float height)
		{
			// Returns transforms.Length when no sample is below, e.g. heights 3, 1, -2 against 0
			// return 2.
			for (int i = 0; i < transforms.Length; i++)
			{
				if (transforms[i].pos.y < height)
				{
					return i;
				}
			}

			return transforms.Length;
		}
	}

	public bool looped;
	public bool pingPong;
	public float duration;
	public QuantTxList[] transformHistories;
	public float step = 0.15f;
	public FloatRange playbackRange = new FloatRange(0, 1);

	public int GetFrameCount()
	{
		if (transformHistories != null && transformHistories.Length > 0 && transformHistories[0] != null)
		{
			// The frame count comes from the first track only.
			return transformHistories[0].Length;
		}

		return 0;
	}

	public bool HasData()
	{
		if (transformHistories != null)
		{
			for (int i = 0; i < transformHistories.Length; i++)
			{
				if (transformHistories[i] != null && transformHistories[i].Length > 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool HasData(int index)
	{
		return HasData()
		       && index < transformHistories.Length
		       && transformHistories[index] != null
		       && transformHistories[index].transforms != null
		       && transformHistories[index].transforms.Length > 0;
	}

	public void UpdateDuration()
	{
		int maxLength = 0;
		for (int i = 0; i < transformHistories.Length; i++)
		{
			maxLength = Mathf.Max(maxLength, transformHistories[i].Length);
		}

		// E.g. a longest track of 40 samples with step 0.15 gives a duration of 6 seconds.
		duration = maxLength * step;
	}


	public float GetClampedTime(float time)
	{
		// Converts the fractional range to seconds, e.g. 0.25–0.75 of 8 gives 2–6.
		var range = playbackRange * duration;

		if (looped)
		{
			if (pingPong)
			{
				// E.g. with range 2–6: time 10 is iteration 2 (forwards), remainder 2, result 4;
				// time 5 is iteration 1 (backwards), remainder 1, mirrored to 3, result 5.
				int iteration = Mathf.FloorToInt(time / range.Range);
				bool forwards = iteration % 2 == 0;
				time = time % range.Range;

				if (!forwards)
				{
					time = range.Range - time;
				}

				return time + range.Min;
			}
			else
			{
				time %= range.Range;
				return time + range.Min;
			}
		}
		else
		{
			return range.ClampValue(time);
		}
	}

	public QuantTx CalculateAtTime(int index, float time)
	{
		return transformHistories[index].CalculateAtTime(step, GetClampedTime(time), looped);
	}

	public void Trim(FloatRange range)
	{
		Debug.LogFormat(this, "{0}.Trim({1})", name, range);
		// find max frame of data
		int maxSlices = 0;
		for (int i = 0; i < transformHistories.Length; i++)
		{
			maxSlices = Mathf.Max(maxSlices, transformHistories[i].Length);
		}

		// One index window is applied to every track, e.g. range 0.2–0.7 over 100 slices keeps 50
		// samples from index 20.
		int maxLength = Mathf.CeilToInt(range.Range * maxSlices);
		int firstIndex = Mathf.FloorToInt(range.from * maxSlices);

		for (int i = 0; i < transformHistories.Length; i++)
		{
			transformHistories[i].transforms = transformHistories[i].transforms.Trim(firstIndex, maxLength);
		}
	}
}
