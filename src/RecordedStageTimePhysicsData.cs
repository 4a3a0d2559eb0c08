/*
 * Holds one recorded transform track as an asset, with a Recorder that builds such tracks. The
 * Recorder starts from an initial pose, and Push resamples incoming poses onto a fixed step by
 * interpolating from the last stored sample. Capture returns the array for storage in
 * transformHistory. CalculateAtTime clamps time to playbackRange and then interpolates the track.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordedStageTimePhysicsData : ScriptableObject
{
	public class Recorder
	{
		List<QuantTx> list;
		float step;

		public Recorder(float step, Transform initial)
		{
			this.list = new List<QuantTx>();
			list.Add(new QuantTx(initial));

			this.step = step;
		}

		public Recorder(float step, Vector3 pos, Quaternion rot)
		{
			this.list = new List<QuantTx>();
			list.Add(new QuantTx(pos, rot));

			this.step = step;
		}

		/// <summary>
		/// Whether invoking <see cref="Push"/> with the given time will do anything. Can be used as an optimisation
		/// to avoid calling <see cref="Transform"/> unnecessarily.
		/// </summary>
		public bool WillTick(float time)
		{
			// This is the same test Push uses before adding samples.
			float nextTime = list.Count * step;
			float delta = time - nextTime;

			return delta > step;
		}

		public void Push(Transform tx, float time)
		{
			Push(tx.position, tx.rotation, time);
		}

		public void Push(Vector3 pos, Quaternion rot, float time)
		{
			float nextTime = list.Count * step;
			float delta = time - nextTime;

			float subFrameStepTime = step;

			// E.g. with one sample, step 0.1 and time 0.35, delta is 0.25, so samples at blend 0.4
			// and 0.8 toward the new pose are added.
			if (delta > step)
			{
				var lastTx = list.Last();
				var nextTx = new QuantTx(pos, rot);
				while (subFrameStepTime < delta)
				{
					float subFrameTime = subFrameStepTime / delta;

					list.Add(QuantTx.Lerp(lastTx, nextTx, subFrameTime));
					subFrameStepTime += step;
				}
			}
		}

		public QuantTx[] Capture()
		{
			return list.ToArray();
		}

		public bool IsAtRest()
		{
			// Needs at least four samples and compares only the last two positions; the threshold
			// is a distance of about 0.0032.
			if (list.Count >= 4)
			{
				var lastTx = list[list.Count - 2];
				var delta = lastTx.pos - list[list.Count - 1].pos;
				if (delta.sqrMagnitude < 0.00001f)
				{
					return true;
				}
			}

			return false;
		}

		public QuantTx LastStep()
		{
			if (list != null && list.Count > 0)
			{
				return list[list.Count - 1];
			}

			// Returns the default QuantTx when nothing has been recorded.
			return default(QuantTx);
		}
	}

	public bool looped;
	public QuantTx[] transformHistory;
	public float step = 0.1f;
	[MinMaxSlider(0, 1)] public FloatRange playbackRange = new FloatRange(0, 1);

	float GetClampedTime(float time)
	{
		// The duration comes from the track length, so playbackRange fractions map to seconds of
		// that length.
		float duration = transformHistory.Length * step;
		return (playbackRange * duration).ClampValue(time);
	}

	public QuantTx CalculateAtTime(float time)
	{
		return RecordedPhysicsHelper.CalculateAtTime(transformHistory, step, GetClampedTime(time), looped);
	}

	public void Trim(FloatRange range)
	{
		Debug.LogFormat(this, "{0}.Trim({1})", name, range);
		transformHistory = RecordedPhysicsHelper.Trim(transformHistory, range);
	}
}
