/*
 * Holds random noise for one rumble channel, with a shared base value and separate left and right
 * values. The noise is resampled only when enough playback time has passed.
 */
using UnityEngine;

public class RumbleNoisePlayer
{
	public RumbleNoise rumbleNoise;

	private bool requiresInitialRandom;

	private float lastSampleTime;

	private float baseValue;

	private float leftValue;

	private float rightValue;

	/// <summary>
	/// Split 0 gives both sides the base value, and split 1 gives fully independent sides. The
	/// default 0.5 lands halfway between them.
	/// </summary>
	public float left => Mathf.Lerp(baseValue, leftValue, rumbleNoise.splitStrength);

	public float right => Mathf.Lerp(baseValue, rightValue, rumbleNoise.splitStrength);

	public RumbleNoisePlayer(RumbleNoise rumbleNoise)
	{
		this.rumbleNoise = rumbleNoise;
		requiresInitialRandom = true;
	}

	public void CalculateNewNoise(float newTime, float noiseAtTime)
	{
		// Abs means seeking backwards by at least the interval also resamples. The first call
		// always samples, because of requiresInitialRandom.
		float timeSinceSample = Mathf.Abs(newTime - lastSampleTime);
		if (timeSinceSample >= rumbleNoise.noiseInterval || requiresInitialRandom)
		{
			requiresInitialRandom = false;
			if (rumbleNoise.isPercentageBased)
			{
				// In percentage mode a range value of 0.1 with a curve value of 0.5 gives noise of
				// 0.05.
				baseValue = rumbleNoise.noiseRange.RandomValue() * noiseAtTime;
				leftValue = rumbleNoise.noiseRange.RandomValue() * noiseAtTime;
				rightValue = rumbleNoise.noiseRange.RandomValue() * noiseAtTime;
			}
			else
			{
				baseValue = rumbleNoise.noiseRange.RandomValue();
				leftValue = rumbleNoise.noiseRange.RandomValue();
				rightValue = rumbleNoise.noiseRange.RandomValue();
			}
			lastSampleTime = newTime;
		}
	}
}
