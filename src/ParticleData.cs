/*
 * Maps stage time onto recorded particle emission frames taken every secondsBetweenEmissions from
 * startStageTime. When hasNonLoopingIntro is set, the first half of the frame list plays once and
 * the second half repeats. SerializableParticle mirrors ParticleSystem.Particle with implicit
 * conversions both ways, so particle state can be stored in an asset and restored.
 */
using System;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Recorded Particle Loop", menuName = "Scriptable Object/Recorded Particle Loop")]
[Serializable]
public class RecordedParticleLoop : ScriptableObject
{
	public int emissionLoops = 6;
	public float secondsBetweenEmissions = 0.25f;
	public float loopDuration = 1;

	[SerializeField] public System.Collections.Generic.List<RecordedParticleEmissionFrame> recordedFrames =
		new System.Collections.Generic.List<RecordedParticleEmissionFrame>();

	[SerializeField] public System.Collections.Generic.List<RecordedParticleEmissionFrame> recordedCollisionFrames =
		new System.Collections.Generic.List<RecordedParticleEmissionFrame>();

	public uint particleSystemSeed;

	public bool hasNonLoopingIntro;
	public float startStageTime;

	public float GetFrameForStageTime(float stageTime, out RecordedParticleEmissionFrame frame,
		out RecordedParticleEmissionFrame collisionFrame)
	{
		// With an intro, only the second half repeats, e.g. 20 frames give a loop of 10.
		int loopLength = recordedFrames.Count;
		if (hasNonLoopingIntro)
		{
			loopLength /= 2;
		}

		float playbackTime = stageTime - startStageTime;
		if (playbackTime >= 0)
		{
			int index = Mathf.FloorToInt(playbackTime / secondsBetweenEmissions);
			// Frames past the end step back one loop at a time, e.g. interval 0.25 and playback
			// time 6.1 give index 24, then 14 with an intro or 4 without.
			while (index >= recordedFrames.Count)
			{
				index -= loopLength;
			}

			frame = recordedFrames[index];
			// The collision list is read with the same index, so it needs at least as many entries
			// as recordedFrames.
			collisionFrame = recordedCollisionFrames[index];
			// Returns the seconds already elapsed within the current interval, e.g. 0.1 for 6.1.
			return playbackTime % secondsBetweenEmissions;
		}

		// Before startStageTime there is no frame; both outputs are null and the offset is 0.
		frame = null;
		collisionFrame = null;
		return 0;
	}

	/// <summary>
	/// True only when time moves forwards and both times fall in the same interval after the start.
	/// E.g. with start 0 and interval 0.25, going from 0.3 to 0.45 stays in interval 1, but
	/// reaching 0.5 does not.
	/// </summary>
	public bool IsSameFrameSteppingForwards(float newStageTime, float previousStageTime)
	{
		if (newStageTime > previousStageTime)
		{
			float relativeTime = newStageTime - startStageTime;
			float relativePreviousTime = previousStageTime - startStageTime;

			int currentLoopIndex = Mathf.FloorToInt(relativeTime / secondsBetweenEmissions);
			int previousLoopIndex = Mathf.FloorToInt(relativePreviousTime / secondsBetweenEmissions);

			if (relativeTime >= 0 && relativePreviousTime >= 0 && currentLoopIndex == previousLoopIndex)
			{
				// this is where we know we should use frame stepping rather than sub frame resimulation
				return true;
			}
		}

		return false;
	}
}

[Serializable]
public struct SerializableParticle
{
	public float angularVelocity;
	public Vector3 angularVelocity3D;
	public Vector3 axisOfRotation;
	public float lifetime;
	public Vector3 position;
	public uint randomSeed;
	public float rotation;
	public Vector3 rotation3D;
	public Color32 startColor;
	public float startLifetime;
	public float startSize;
	public Vector3 startSize3D;
	public Vector3 velocity;


	public static implicit operator SerializableParticle(ParticleSystem.Particle particle)
	{
		// The Unity particle's remainingLifetime is stored in the lifetime field.
		return new SerializableParticle
		{
			angularVelocity = particle.angularVelocity,
			angularVelocity3D = particle.angularVelocity3D,
			axisOfRotation = particle.axisOfRotation,
			lifetime = particle.remainingLifetime,
			position = particle.position,
			randomSeed = particle.randomSeed,
			rotation = particle.rotation,
			rotation3D = particle.rotation3D,
			startColor = particle.startColor,
			startLifetime = particle.startLifetime,
			startSize = particle.startSize,
			startSize3D = particle.startSize3D,
			velocity = particle.velocity
		};
	}

	/// <summary>
	/// Inverse of the conversion above, so lifetime goes back into remainingLifetime.
	/// </summary>
	public static implicit operator ParticleSystem.Particle(SerializableParticle serializableParticle)
	{
		return new ParticleSystem.Particle
		{
			angularVelocity = serializableParticle.angularVelocity,
			angularVelocity3D = serializableParticle.angularVelocity3D,
			axisOfRotation = serializableParticle.axisOfRotation,
			remainingLifetime = serializableParticle.lifetime,
			position = serializableParticle.position,
			randomSeed = serializableParticle.randomSeed,
			rotation = serializableParticle.rotation,
			rotation3D = serializableParticle.rotation3D,
			startColor = serializableParticle.startColor,
			startLifetime = serializableParticle.startLifetime,
			startSize = serializableParticle.startSize,
			startSize3D = serializableParticle.startSize3D,
			velocity = serializableParticle.velocity
		};
	}
}
