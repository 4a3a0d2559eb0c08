/*
 * Converts between decibels and linear gain using the 20·log10 amplitude rule.
 */
using UnityEngine;

public static class AudioUtility {

	const float LOWEST_ALLOWED_LINEAR_VOLUME = 0.0001f;

	public static float DecibelsToLinearVolume( float decibels ) {
		return Mathf.Pow( 10.0f, decibels / 20 );
	}

	public static float LinearToDecibelsVolume( float linear ) {
		// Zero or negative input is raised to 0.0001, so the result bottoms out at -80 dB instead
		// of negative infinity.
		linear = Mathf.Max( linear, LOWEST_ALLOWED_LINEAR_VOLUME );
		return 20 * Mathf.Log10( linear );
	}
	
}
