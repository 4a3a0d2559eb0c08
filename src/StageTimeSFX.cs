/*
 * Fires the sound effect, and starts the AudioSource if it is idle, when stage time crosses
 * creationTime in either direction between updates. After firing, it ignores crossings until time
 * moves more than timeBuffer away. E.g. with creationTime 5: moving from 4.9 to 5.05 plays,
 * scrubbing back to 4.95 is ignored, and reaching 5.2 re-arms it.
 */
using UnityEngine;

public class StageTimeSFX : MonoBehaviour, IPlayModeBehaviour
{
	[DefaultSelf] public AudioSource audio;
	public SFXGroupTrigger sfx;
	public TimeType timeType;
	[TimeDisplay] public float creationTime;

	float lastTime;
	bool didJustPlay;
	public float timeBuffer = 0.1f;

	public void PlayMode_Initialise()
	{
	}

	public void PlayMode_Link()
	{
	}

	public void PlayMode_Update()
	{
		UpdateStageTime(StageTimeManager.GetTime(timeType));
	}

	void UpdateStageTime(float stageTime)
	{
		if (!didJustPlay)
		{
			// Strict comparisons mean a previous time exactly equal to creationTime triggers
			// nothing.
			if (lastTime < creationTime && stageTime > creationTime)
			{
				Play();
			}
			else if (lastTime > creationTime && stageTime < creationTime)
			{
				Play();
			}
		}
		else
		{
			if (Mathf.Abs(stageTime - creationTime) > timeBuffer)
			{
				didJustPlay = false;
			}
		}

		lastTime = stageTime;
	}

	void Play()
	{
		didJustPlay = true;
		sfx.FireWithTransform(transform);
		if (audio != null)
		{
			if (!audio.isPlaying)
				audio.Play();
		}
	}
}
