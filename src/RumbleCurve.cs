/*
 * Evaluates an AnimationCurve at a playback time and adds the optional modifier's offset; the
 * default curve is constant 1.
 */
using System;
using UnityEngine;

[Serializable]
public class RumbleCurve
{
	public RumbleModifier mod;

	public AnimationCurve curve = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	public RumbleNoise noise = new RumbleNoise();

	public float GetValueAtTime(float playbackHead)
	{
		float value = curve.Evaluate(playbackHead);
		if (mod != null)
		{
			value += mod.GetModifierAtTime(playbackHead);
		}
		return value;
	}
}
