/*
 * Adds extension helpers to ParticleSystem: finding the largest start lifetime, resimulating to an
 * exact time, and setting emission state and rate.
 */
using System.Linq;
using UnityEngine;

public static class ParticleUtils
{
	public static float GetMaxStartLifetime(this ParticleSystem sys)
	{
		// A null curveMax means the lifetime is a constant; otherwise the highest curve key value
		// is taken.
		if (sys.main.startLifetime.curveMax == null)
		{
			return sys.main.startLifetime.constantMax;
		}

		return sys.main.startLifetime.curveMax.keys.Max(key => key.value);
	}

	public static void SubFrameResimulate(this ParticleSystem particleSys, float timeAlive)
	{
		// Splits the time into whole fixed steps plus a remainder, e.g. fixedDeltaTime 0.02 and
		// 0.135 give 0.12 and 0.015. The first Simulate restarts from zero; the second advances by
		// the remainder without restarting.
		float currentFixedStep = Mathf.FloorToInt(timeAlive / Time.fixedDeltaTime) * Time.fixedDeltaTime;
		float subFramePass = timeAlive - currentFixedStep;

		particleSys.Simulate(currentFixedStep, true, true, true);
		particleSys.Simulate(subFramePass, true, false, false);
	}

	public static void EnableEmission(this ParticleSystem sys, bool enabled)
	{
		// The emission module is a handle onto the system, so setting it on the copy applies.
		var emission = sys.emission;
		emission.enabled = enabled;
	}

	public static void SetEmissionRate(this ParticleSystem sys, float ratePerSecond)
	{
		var emission = sys.emission;
		emission.rateOverTime = ratePerSecond;
	}
}
