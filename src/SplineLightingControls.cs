/*
 * Drives scene lighting from where a controlled object sits along a spline. When the object's
 * offset moves, Update finds the two control points on either side of it and computes a 0–1 ratio.
 * SplineLightingControlPoint.Lerp then fills a runtime SceneLightingSettings and the shared output
 * textures, and the settings are handed to the scene lighting singleton. Wisp data is blended the
 * same way when a wisp player is set. The runtime settings and their materials are created on
 * first use and destroyed with this component.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class SplineLightingControls : MonoBehaviour
{
	public StageTimeObjectController controller;

	public SplineLightingControlPoint[] lightingPoints;

	public WispPlayer wispPlayer;

	[NonSerialized]
	private WispData wispData;

	public WorldBouyancyController worldBouyancy;

	[NonSerialized]
	private SceneLightingSettings sceneLightingSettings;

	[EnumBackedArray(typeof(SplineLightingControlPoint.TextureType), false)]
	public Texture2D[] writeToTextures = new Texture2D[2];

	/// <summary>
	/// Starting at float.MinValue means the first Update sees a change for any ordinary offset.
	/// </summary>
	private float previousOffset = float.MinValue;

	private void OnDestroy()
	{
		if ((bool)sceneLightingSettings)
		{
			// Destroy is deferred and suited to play mode, so edit mode uses DestroyImmediate
			// instead.
			if (Application.isPlaying)
			{
				UnityEngine.Object.Destroy(sceneLightingSettings.skybox);
				UnityEngine.Object.Destroy(sceneLightingSettings.oceanMaterial);
				UnityEngine.Object.Destroy(sceneLightingSettings.colourGroup);
				UnityEngine.Object.Destroy(sceneLightingSettings.globalMaterialProperties);
				UnityEngine.Object.Destroy(sceneLightingSettings);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(sceneLightingSettings.skybox);
				UnityEngine.Object.DestroyImmediate(sceneLightingSettings.oceanMaterial);
				UnityEngine.Object.DestroyImmediate(sceneLightingSettings.colourGroup);
				UnityEngine.Object.DestroyImmediate(sceneLightingSettings.globalMaterialProperties);
				UnityEngine.Object.DestroyImmediate(sceneLightingSettings);
			}
			sceneLightingSettings = null;
		}
	}

	protected virtual void Update()
	{
		if (!(controller == null) && (bool)SingletonMonoBehaviour<SceneLightingController>.instance)
		{
			SplinePosition position = controller.splineObject.splinePosition;
			if (!MathUtils.Almost(previousOffset, position.offset, 1E-05f))
			{
				previousOffset = position.offset;
				UpdateLighting(position);
			}
			if (!worldBouyancy)
			{
				worldBouyancy = SingletonMonoBehaviour<WorldBouyancyController>.instance;
			}
			// Ocean settings are read back every frame, even when the lighting did not change.
			worldBouyancy.ReadOceanSettingsFromMaterial();
		}
	}

	private void UpdateLighting(SplinePosition pos)
	{
		for (int i = 0; i < lightingPoints.Length; i++)
		{
			if (lightingPoints[i].texturesToLerp == null || lightingPoints[i].texturesToLerp.Length != writeToTextures.Length)
			{
				Debug.LogWarningFormat(lightingPoints[i], "{0} does not have the right amount of textures", lightingPoints[i].name);
				return;
			}
		}
		// Points are expected in ascending offset order, and the first point from index 1 at or
		// past the position picks the pair. Example: offsets 0, 10 and 20 with position 15 pick
		// points 1 and 2 at ratio 0.5. A position before point 1 picks points 0 and 1, and the
		// ratio clamps to 0.
		for (int j = 1; j < lightingPoints.Length; j++)
		{
			if (lightingPoints[j].splineOffset >= pos.offset)
			{
				float ratio = CalcRatio(lightingPoints[j - 1].splinePosition, lightingPoints[j].splinePosition, pos);
				UpdateLighting(lightingPoints[j - 1], lightingPoints[j], ratio);
				return;
			}
		}
		// Past every point, the last point is used alone at ratio 0.
		UpdateLighting(ListUtils.Last(lightingPoints), ListUtils.Last(lightingPoints), 0f);
	}

	protected void UpdateLighting(SplineLightingControlPoint a, SplineLightingControlPoint b, float ratio)
	{
		if (sceneLightingSettings == null)
		{
			// The runtime settings hold copies of the first point's ocean and skybox materials.
			// The copies belong to this component and are destroyed in OnDestroy.
			sceneLightingSettings = ScriptableObject.CreateInstance<SceneLightingSettings>();
			sceneLightingSettings.oceanMaterial = new Material(a.lighting.oceanMaterial);
			sceneLightingSettings.skybox = new Material(a.lighting.skybox);
			sceneLightingSettings.colourGroup = ScriptableObject.CreateInstance<VPaintColourGroup>();
			sceneLightingSettings.globalMaterialProperties = ScriptableObject.CreateInstance<RendererMaterialPropertyData>();
		}
		SplineLightingControlPoint.Lerp(a, b, ratio, ref writeToTextures, ref sceneLightingSettings);
		SingletonMonoBehaviour<SceneLightingController>.instance.settings = sceneLightingSettings;
		if ((bool)wispPlayer)
		{
			WispData.Lerp(a.wispys, b.wispys, ratio, ref wispData);
			wispPlayer.SetData(wispData);
		}
	}

	private float CalcRatio(SplinePosition a, SplinePosition b, SplinePosition pos)
	{
		float span = b.offset - a.offset;
		float result = 0f;
		if (span > 0f)
		{
			// Example: a at 10, b at 30 and pos at 25 give 15/20 = 0.75. A zero or negative span
			// returns 0.
			result = Mathf.Clamp01((pos.offset - a.offset) / span);
		}
		return result;
	}
}
