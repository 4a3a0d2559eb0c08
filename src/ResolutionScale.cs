/*
 * Singleton asset that holds render-quality settings for each resolution tier and platform.
 * GetPlatformScale chooses one entry for a pixel count. On PS4 and Switch it considers only that
 * console's two entries. On other platforms it checks the tiers from the highest threshold down
 * and returns the first whose totalPixels the count reaches, with the 576p entry as the fallback.
 */
using HighlightingSystem;
using UnityEngine;

public class ResolutionScale : SingletonScriptableObject<ResolutionScale>
{
	[System.Serializable]
	public struct ResolutionScaleData
	{
		public int totalPixels;

		public int bIterations;

		public int bDownsample;

		public float highlightMultiplier;

		public float lineMultiplier;

		public HighlightingSystem.BlurDirections blurDirection;

		public int hDownsample;
	}

	/// <summary>
	/// Static fallback whose threshold equals a 1920 by 1080 screen, the same value as
	/// pixels_1080p.
	/// </summary>
	public static ResolutionScaleData DefaultData = new ResolutionScaleData
	{
		totalPixels = 2073600,
		bIterations = 1,
		bDownsample = 1,
		highlightMultiplier = 1f,
		lineMultiplier = 1f,
		blurDirection = HighlightingSystem.BlurDirections.All,
		hDownsample = 2
	};

	/// <summary>
	/// The header names the struct's fields in declaration order for the compact inspector rows.
	/// </summary>
	[Header("-- Total Pixels || StencilBlur Iterations || StencilBlur Downsample || HighlightOutline Width || Line Width || OutlineBlurDirection || HighlightDownsample")]
	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _576pScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _720pScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _1080pScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _4KScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _5KScale;

	[Header("Console Specific Scaling")]
	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _SwitchScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _1080pSwitchScale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _PS4Scale;

	[CompactStruct(10f, LabelTypes.All)]
	public ResolutionScaleData _PS4_4KScale;

	/// <summary>
	/// Reference pixel counts; GetPlatformScale does not read them.
	/// </summary>
	[Header("Ref Pixels")]
	public int pixels_1080p = 2073600;

	public int pixels_720p = 921600;

	public ResolutionScaleData GetPlatformScale(int totalPixels)
	{
		if (Application.platform == RuntimePlatform.PS4)
		{
			// Because the test is >=, a count exactly at a threshold selects the higher entry.
			if (totalPixels >= _PS4_4KScale.totalPixels)
			{
				return _PS4_4KScale;
			}
			return _PS4Scale;
		}
		if (Application.platform == RuntimePlatform.Switch)
		{
			if (totalPixels >= _1080pSwitchScale.totalPixels)
			{
				return _1080pSwitchScale;
			}
			return _SwitchScale;
		}
		// The first threshold reached wins, so each tier's totalPixels must be above the one below
		// it; e.g. a 2560 by 1440 screen (3686400 pixels) gets the 1080p entry when the 4K
		// threshold is higher.
		if (totalPixels >= _5KScale.totalPixels)
		{
			return _5KScale;
		}
		if (totalPixels >= _4KScale.totalPixels)
		{
			return _4KScale;
		}
		if (totalPixels >= _1080pScale.totalPixels)
		{
			return _1080pScale;
		}
		if (totalPixels >= _720pScale.totalPixels)
		{
			return _720pScale;
		}
		// Any count below the 720p threshold, including zero or a negative count, gets this entry.
		return _576pScale;
	}
}
