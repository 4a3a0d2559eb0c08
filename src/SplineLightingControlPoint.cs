/*
 * Holds one lighting keyframe placed on a spline: a lighting settings asset plus textures indexed
 * by TextureType. The static Lerp blends two such points into output textures and settings
 * supplied by the caller. It first caches each point's pixels on demand, then writes a per-pixel
 * blend into each output texture, and finally blends the lighting settings. Pixel arrays and
 * scratch buffers are filled once per instance and reused on later calls.
 */
using UnityEngine;

public class SplineLightingControlPoint : SplineObject
{
	public enum TextureType
	{
		MAIN_LUT,
		SKYBOX_GRADIENT,
		FOG_GRADIENT
	}

	[Header("Lighting Settings")]
	public SceneLightingSettings lighting;

	[EnumBackedArray(typeof(TextureType), false)]
	public Texture2D[] texturesToLerp;

	/// <summary>
	/// Pixels of each texture in texturesToLerp, at the same index. This stays null until the first
	/// Lerp and is not refreshed if the textures change later.
	/// </summary>
	private Color32[][] textureColors;

	/// <summary>
	/// Scratch output for each texture, sized to match textureColors. During a blend only the first
	/// point's buffers are written.
	/// </summary>
	private Color32[][] lerpBuffer;

	public WispData wispys = WispData.Default;

	private void EnsureTextureColorsPopulated()
	{
		if (textureColors == null)
		{
			textureColors = new Color32[texturesToLerp.Length][];
			lerpBuffer = new Color32[texturesToLerp.Length][];
			for (int i = 0; i < texturesToLerp.Length; i++)
			{
				textureColors[i] = texturesToLerp[i].GetPixels32();
				lerpBuffer[i] = new Color32[textureColors[i].Length];
			}
		}
	}

	public static void Lerp(SplineLightingControlPoint A, SplineLightingControlPoint B, float ratio, ref Texture2D[] writeTextures, ref SceneLightingSettings output)
	{
		// A null output skips all work, including the pixel caching.
		if (!(output == null))
		{
			A.EnsureTextureColorsPopulated();
			B.EnsureTextureColorsPopulated();
			for (int i = 0; i < writeTextures.Length; i++)
			{
				// Both points and the output must have the same texture count. Otherwise this
				// index is skipped and a warning is logged, once for every index.
				if (A.texturesToLerp.Length == B.texturesToLerp.Length && A.texturesToLerp.Length == writeTextures.Length)
				{
					TextureLerp(A.textureColors[i], B.textureColors[i], ratio, ref writeTextures[i], ref A.lerpBuffer[i]);
				}
				else
				{
					Debug.LogWarningFormat(A, "{0}.textures doesnt match {1}.textures", A.name, B.name);
				}
			}
			// The settings are blended even when the textures were skipped.
			SceneLightingSettings.Lerp(A.lighting, B.lighting, ratio, ref output);
		}
	}

	private void FixupTextures(SceneLightingSettings lighting, SplineLightingControlPoint A, SplineLightingControlPoint B, Texture2D[] writeTextures)
	{
		for (int i = 0; i < A.texturesToLerp.Length; i++)
		{
			lighting.colourGroup.ReplaceTextureRefs(A.texturesToLerp[i], writeTextures[i]);
			lighting.colourGroup.ReplaceTextureRefs(B.texturesToLerp[i], writeTextures[i]);
			lighting.globalMaterialProperties.ReplaceTextureRefs(A.texturesToLerp[i], writeTextures[i]);
			lighting.globalMaterialProperties.ReplaceTextureRefs(B.texturesToLerp[i], writeTextures[i]);
		}
	}

	private static void TextureLerp(Color32[] A, Color32[] B, float t, ref Texture2D writeTo, ref Color32[] colorBuffer)
	{
		// The loop runs over A's length, so B, the buffer and the target texture need at least
		// that many pixels. Apply then uploads the result to the GPU.
		for (int i = 0; i < A.Length; i++)
		{
			ref Color32 reference = ref colorBuffer[i];
			reference = Color32.Lerp(A[i], B[i], t);
		}
		writeTo.SetPixels32(colorBuffer);
		writeTo.Apply();
	}
}
