/*
 * Drives a particle system purely from stage time. Start pauses it, and each Update either
 * resimulates from zero up to the time alive within duration or clears all particles. Restarting
 * the simulation every frame lets stage time jump or run backwards. IsPlaying uses strict bounds,
 * so exactly at creationTime it returns false even though a frame is simulated.
 */
using UnityEngine;

public class StageTimeParticles : MonoBehaviour, IEditModeBehaviour, IConfigurableStartTime
{
	[InfoboxAttribute("DOES NOT SUPPORT CHILD PARTICLE SYSTEMS", InfoboxAttribute.MessageType.None)]
	[DefaultSelf] public ParticleSystem particleSys;
	public float duration;
	public float creationTime;
	public TimeType timeType;
	public uint randomSeed;

	public float endTime { get { return creationTime + duration; } }

	public bool IsPlaying()
	{
		float stageTime = TimeTypeUtils.GetTime(timeType);
		return creationTime < stageTime && stageTime < endTime;
	}

	public float StartTime
	{
		get { return creationTime; }
		set { creationTime = value; }
	}

	public TimeType TimeScale
	{
		get { return timeType; }
		set { timeType = value; }
	}

	void Start()
	{
		particleSys.Pause();
	}


	public void Update()
	{
		UpdateTime(StageTimeManager.GetTime(timeType));
	}

	void UpdateTime(float stageTime)
	{
		float timeAlive = stageTime - creationTime;

		if (0 <= timeAlive && timeAlive < duration)
		{
			particleSys.SubFrameResimulate(timeAlive);
		}
		else
		{
			particleSys.Clear(true);
		}
	}
}
