/*
 * Plays an audio event forwards from its beginning each time stage time moves forwards past a sync
 * marker's time plus an offset.
 */
using UnityEngine;

public class StageTimeAudioEventSyncTrigger : MonoBehaviour
{
	public StageTimeSyncMarker playAtSyncMarker;

	public float timeOffset;

	public TimeType timeType;

	public StageTimeAudioEvent audioEvent;

	private bool hasErrored;

	private void Update()
	{
		float deltaTime = TimeTypeUtils.GetDeltaTime(timeType);
		float time = StageTimeManager.GetTime(timeType);
		float previousTime = time - deltaTime;
		float timeToPlay = GetTimeToPlay();
		// Fires only when the crossing happens in this frame: the previous time must be before the
		// target and the current time at or after it.
		if (previousTime < timeToPlay && time >= timeToPlay)
		{
			audioEvent.PlayForwards(0f);
		}
	}

	public float GetTimeToPlay()
	{
		if (playAtSyncMarker != null)
		{
			float markerTime = playAtSyncMarker.SafeGetStageTimeOfMarker();
			// A marker time of zero or less is treated as not found.
			if (markerTime > 0f)
			{
				return markerTime + timeOffset;
			}
		}
		if (!hasErrored)
		{
			hasErrored = true;
			Debug.LogErrorFormat(this, "GetTimeToPlay on object {0} could not find sync time", name);
		}
		// MaxValue means the crossing test can never pass, and the error is logged only once for
		// each component.
		return float.MaxValue;
	}
}
