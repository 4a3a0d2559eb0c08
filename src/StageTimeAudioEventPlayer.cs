/*
 * Plays an audio event forwards or backwards while stage time passes through a window that opens
 * at StartTime. Each PlayMode_Update divides the stage delta by the real frame time to get a
 * speed. Playback starts only when that speed passes a forward or backward threshold, scaled by
 * the input manager's speed multiplier. previousDelta remembers the direction already playing, so
 * the clip starts once when the window is entered or the direction changes, not on every frame.
 */
using UnityEngine;

public class StageTimeAudioEventPlayer : MonoBehaviour, IPlayModeBehaviour, IConfigurableStartTime
{
	public TimeType timeType;

	[HideInInspector]
	public float _startTime;

	public float forwardsDuration;

	public float backwardsDuration;

	public StageTimeAudioEvent audioEvent;

	private float previousDelta;

	public float MIN_FORWARD_SPEED_THRESHOLD = 0.7f;

	public float MIN_BACKWARD_SPEED_THRESHOLD = 0.9f;

	public float StartTime
	{
		get
		{
			return _startTime;
		}
		set
		{
			// The durations are recomputed only when the start time really changes.
			if (!Mathf.Approximately(_startTime, value))
			{
				_startTime = value;
				CalculateDurations();
			}
		}
	}

	/// <summary>
	/// Both durations take the clip length; with no audio event they keep their current values.
	/// </summary>
	public void CalculateDurations()
	{
		if (audioEvent != null)
		{
			forwardsDuration = audioEvent.clipDuration;
			backwardsDuration = audioEvent.clipDuration;
		}
	}

	public TimeType TimeScale
	{
		get
		{
			return timeType;
		}
		set
		{
			timeType = value;
		}
	}

	public void PlayMode_Initialise()
	{
	}

	public void PlayMode_Link()
	{
		CalculateDurations();
	}

	public void PlayMode_Update()
	{
		if (!(audioEvent != null))
		{
			return;
		}
		float time = StageTimeManager.GetTime(timeType);
		float deltaTime = StageTimeManager.GetDeltaTime(timeType);
		float previousTime = time - deltaTime;
		float speed = 0f;
		if (UnityEngine.Time.deltaTime > 0f)
		{
			// Speed is stage time per real second; e.g. a stage delta of 0.02 over a 0.016 frame
			// gives 1.25. On a zero-length frame it stays 0.
			speed = deltaTime / UnityEngine.Time.deltaTime;
		}
		float speedMultiplier = 1f;
		if (GardenInputManager.instance != null)
		{
			speedMultiplier = GardenInputManager.instance.GetActiveSpeedMultiplier();
		}
		if (speed > MIN_FORWARD_SPEED_THRESHOLD * speedMultiplier)
		{
			float forwardSpeed = SingletonScriptableObject<GlobalGameSettings>.instance.forwardInputSpeed * speedMultiplier;
			// The window grows with playback speed: a 2 s clip at forward speed 1.5 ends 3 s after
			// StartTime.
			float forwardEndTime = StartTime + forwardsDuration * forwardSpeed;
			if (time >= StartTime && time <= forwardEndTime)
			{
				// The offset is taken from the previous frame's time and divided by the speed to
				// turn stage time into clip seconds.
				float forwardOffset = previousTime - StartTime;
				// Playback starts only if it is not already running forwards; otherwise the
				// current playback goes on.
				if (previousDelta <= 0f)
				{
					audioEvent.PlayForwards(forwardOffset / forwardSpeed);
					audioEvent.StopBackwards();
				}
				previousDelta = deltaTime;
			}
			else if (previousTime < StartTime && time > forwardEndTime)
			{
				// The whole window was jumped over in a single frame, so the clip plays from its
				// beginning.
				audioEvent.PlayForwards(0f);
				audioEvent.StopBackwards();
				previousDelta = deltaTime;
			}
			else
			{
				// Outside the window the remembered direction is cleared, so entering the window
				// again starts playback.
				previousDelta = 0f;
			}
		}
		else if (speed < (0f - MIN_BACKWARD_SPEED_THRESHOLD) * speedMultiplier)
		{
			float backSpeed = SingletonScriptableObject<GlobalGameSettings>.instance.backInputSpeed * speedMultiplier;
			float backEndTime = StartTime + backwardsDuration * backSpeed;
			if (time >= StartTime && time <= backEndTime)
			{
				float backOffset = previousTime - StartTime;
				if (previousDelta >= 0f)
				{
					audioEvent.PlayBackwards(backOffset / backSpeed);
					audioEvent.StopForwards();
				}
				previousDelta = deltaTime;
			}
			else if (previousTime > backEndTime && time < StartTime)
			{
				// The whole window was jumped over backwards, so reverse playback starts at an
				// offset that works out to backwardsDuration.
				audioEvent.PlayBackwards((backEndTime - StartTime) / backSpeed);
				audioEvent.StopForwards();
				previousDelta = deltaTime;
			}
			else
			{
				previousDelta = 0f;
			}
		}
		else
		{
			// A speed between the two thresholds counts as stopped: the remembered direction is
			// cleared and no stop call is made.
			previousDelta = 0f;
		}
	}
}
