/*
 * Spline marker that plays an audio event by stage time. While time is inside a window that opens
 * at startTime, the event plays forwards or backwards by the sign of the time delta, and it stops
 * outside the window. When there is a tracked object and startOffset is zero, the event volume is
 * set from GetStrengthOfObject if the object is on this marker's spline, and to zero if it is not.
 */
using System;
using UnityEngine;

public class StageTimeAudioEventSplineMarker : SplineMarker
{
	[DisabledProperty("trackObject", DisabledFlags.INVERSE)]
	public TimeType timeType;

	[ConstInEditor]
	public float startTime;

	[ConstInEditor]
	public float clipDuration;

	public float startOffset;

	public StageTimeAudioEvent audioEvent;

	public StageTimeObjectController trackObject;

	private float previousDelta;

	[MinMaxSlider(0f, 1f)]
	public FloatRange playRange = new FloatRange(0f, 1f);

	/// <summary>
	/// Multiplies the input manager's active multiplier (1 when there is none) by the global
	/// forward or back input speed.
	/// </summary>
	private float GetPlaybackSpeedMultiplier(bool forwards)
	{
		float multiplier = 1f;
		if (GardenInputManager.instance != null)
		{
			multiplier = GardenInputManager.instance.GetActiveSpeedMultiplier();
		}
		if (forwards)
		{
			return multiplier * SingletonScriptableObject<GlobalGameSettings>.instance.forwardInputSpeed;
		}
		return multiplier * SingletonScriptableObject<GlobalGameSettings>.instance.backInputSpeed;
	}

	public override void PlayMode_Update()
	{
		base.PlayMode_Update();
		if (trackObject != null && startOffset == 0f && audioEvent != null)
		{
			float strength = 0f;
			// The volume stays at zero while the tracked object is on another spline.
			if (trackObject.splineObject.spline == spline)
			{
				strength = GetStrengthOfObject(trackObject.splineObject);
			}
			audioEvent.SetVolume(strength);
		}
		if (!(audioEvent != null))
		{
			return;
		}
		float time = StageTimeManager.GetTime(timeType);
		float deltaTime = StageTimeManager.GetDeltaTime(timeType);
		// A zero delta uses the backward speed for the window length.
		float playbackSpeedMultiplier = GetPlaybackSpeedMultiplier(deltaTime > 0f);
		// e.g. a 2 s clip with a combined multiplier of 1.5 keeps the window open until 3 s after
		// startTime.
		float endTime = startTime + clipDuration * playbackSpeedMultiplier;
		if (time >= startTime && time <= endTime)
		{
			float start = (time - startTime) / playbackSpeedMultiplier;
			// The offset is also divided by the play range width: the default 0 to 1 range leaves
			// it unchanged, and a width of 0.5 doubles it.
			start /= playRange.Range;
			if (deltaTime > 0f)
			{
				// Playback starts only on entering the window or on a change of direction;
				// previousDelta holds the direction last started.
				if (previousDelta <= 0f)
				{
					audioEvent.PlayForwards(start);
					audioEvent.StopBackwards();
					previousDelta = deltaTime;
				}
			}
			else if (deltaTime < 0f)
			{
				if (previousDelta >= 0f)
				{
					audioEvent.PlayBackwards(start);
					audioEvent.StopForwards();
					previousDelta = deltaTime;
				}
			}
			else
			{
				// A paused clock stops both directions and clears the remembered direction, so
				// moving again starts playback.
				audioEvent.StopBackwards();
				audioEvent.StopForwards();
				previousDelta = 0f;
			}
		}
		else
		{
			audioEvent.StopBackwards();
			audioEvent.StopForwards();
			previousDelta = 0f;
		}
	}
}
