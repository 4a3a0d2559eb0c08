/*
 * Noise settings: a random range, a resample interval, a percentage mode and a left/right split
 * strength.
 */
using System;
using UnityEngine;

[Serializable]
public class RumbleNoise
{
	public FloatRange noiseRange;

	public float noiseInterval;

	public bool isPercentageBased;

	public float splitStrength = 0.5f;
}
