/*
 * Plays an audio event while stage time is inside any of a list of ranges, forwards or backwards
 * by the sign of the time delta. Playback starts again when the direction flips or the matched
 * range changes; previousDelta and currentRangeIndex keep track of both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageTimeAudioEventRangePlayer : MonoBehaviour
{
	public TimeType timeType;

	public StageTimeAudioEvent audioEvent;

	[NonSerialized]
	private float previousDelta;

	public List<FloatRange> playRanges = new List<FloatRange>();

	[NonSerialized]
	private int currentRangeIndex = -1;

	private void Update()
	{
		float deltaTime = TimeTypeUtils.GetDeltaTime(timeType);
		float time = StageTimeManager.GetTime(timeType);
		if (audioEvent != null)
		{
			int foundIndex = -1;
			// The scan ends at the first range that sets foundIndex; a zero delta leaves it at -1,
			// so the scan goes on.
			for (int i = 0; i < playRanges.Count && foundIndex == -1; i++)
			{
				FloatRange floatRange = playRanges[i];
				float from = floatRange.from;
				float to = playRanges[i].to;
				if (time >= from && time <= to)
				{
					float playOffset = time - from;
					// The offset into the range becomes clip seconds by dividing by the global
					// forward or back input speed.
					playOffset = ((!(deltaTime >= 0f)) ? (playOffset / SingletonScriptableObject<GlobalGameSettings>.instance.backInputSpeed) : (playOffset / SingletonScriptableObject<GlobalGameSettings>.instance.forwardInputSpeed));
					if (deltaTime > 0f)
					{
						if (previousDelta <= 0f || currentRangeIndex != i)
						{
							audioEvent.PlayForwards(playOffset);
							audioEvent.StopBackwards();
							previousDelta = deltaTime;
						}
						foundIndex = i;
					}
					else if (deltaTime < 0f)
					{
						if (previousDelta >= 0f || currentRangeIndex != i)
						{
							audioEvent.PlayBackwards(playOffset);
							audioEvent.StopForwards();
							previousDelta = deltaTime;
						}
						foundIndex = i;
					}
					else
					{
						// With a zero delta both directions stop and the index is reset, so the
						// next moving frame starts the clip again.
						foundIndex = -1;
						audioEvent.StopBackwards();
						audioEvent.StopForwards();
						previousDelta = 0f;
					}
				}
			}
			// When no range matches, the index becomes -1 and no stop call is made.
			currentRangeIndex = foundIndex;
		}
	}
}
