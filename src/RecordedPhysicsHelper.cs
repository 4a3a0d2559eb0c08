/*
 * Trims recorded QuantTx arrays by fractional range or by index, and samples them at a time by
 * interpolating between the two surrounding samples.
 */
using System;
using UnityEngine;

public static class RecordedPhysicsHelper
{
	public static QuantTx[] Trim(this QuantTx[] transformHistory, FloatRange range)
	{
		int maxSlices = transformHistory.Length;
		// E.g. range 0.1–0.6 over 30 samples gives first index 3 and keeps 15.
		int maxLength = Mathf.CeilToInt(range.Range * maxSlices);
		int firstIndex = Mathf.FloorToInt(range.from * maxSlices);

		return Trim(transformHistory, firstIndex, maxLength);
	}


	public static QuantTx[] Trim(this QuantTx[] transformHistory, int fromIndex, int keepCount)
	{
		// Keeps fewer when the array ends first, e.g. from 3 keeping 15 of 10 samples copies 7.
		int length = Mathf.Min(keepCount, transformHistory.Length - fromIndex);
		QuantTx[] clipped = new QuantTx[length];
		Array.Copy(transformHistory, fromIndex, clipped, 0, length);
		return clipped;
	}

	public static QuantTx CalculateAtTime(this QuantTx[] array, float step, float time, bool looped = false)
	{
		// E.g. time 0.35 with step 0.1 gives samples 3 and 4 blended about halfway; looped tracks
		// wrap the indices and others clamp them.
		float timePercent = time / step;
		int prevIndex = Mathf.FloorToInt(timePercent);
		int nextIndex = prevIndex + 1;
		timePercent -= prevIndex;

		if (looped)
		{
			return QuantTx.Lerp(array.GetWrapped(prevIndex), array.GetWrapped(nextIndex), timePercent);
		}
		else
		{
			return QuantTx.Lerp(array.GetClamped(prevIndex), array.GetClamped(nextIndex), timePercent);
		}
	}
}
