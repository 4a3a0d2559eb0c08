/*
 * Writes named colours from the scene lighting settings into the material property blocks of the
 * inherited renderer list. It subscribes to lighting changes in Start and unsubscribes in
 * OnDestroy. Each change resolves every name into the colours cache, then sets each colour under
 * its material key on every renderer's block, applies the extra properties and calls Apply.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class ChildRendererNamedColours : ChildRendererMaterials
{
	[System.Serializable]
	public struct NamedColour
	{
		public string namedColour;
		public string materialKey;
	}

	[CompactStruct(LabelTypes.All)]
	public NamedColour[] namedColours;
	[ConstInEditor] public Color[] colours;
	public MaterialBlockProperty[] additionalProperties = new MaterialBlockProperty[0];

	void Start()
	{
		SceneLightingController.OnSceneLightingChanged += SceneLightingController_OnSceneLightingChanged;
	}

	void OnDestroy()
	{
		SceneLightingController.OnSceneLightingChanged -= SceneLightingController_OnSceneLightingChanged;
	}

	void SceneLightingController_OnSceneLightingChanged()
	{
		UpdateColours();
	}

	void UpdateColours()
	{
		// The cache is rebuilt only when its size differs from namedColours, which must not be
		// null.
		if (colours == null || colours.Length != namedColours.Length) {
			colours = new Color[namedColours.Length];
		}

		var settings = SingletonMonoBehaviour<SceneLightingController>.instance.settings;
		for (var c = 0; c < namedColours.Length; c += 1) {
			colours[c] = settings.GetNamedColour(namedColours[c].namedColour);
		}

		// Null renderers are skipped; a block is created on first use and then reused.
		for (var i = 0; i < rendererList.Length; i += 1) {
			if (rendererList[i].renderer == null) {
				continue;
			}
			if (rendererList[i].mtlBlock == null) {
				rendererList[i].mtlBlock = new MaterialPropertyBlock();
			}
			for (var c = 0; c < namedColours.Length; c += 1) {
				rendererList[i].mtlBlock.SetColor(namedColours[c].materialKey, colours[c]);
			}
			// Extra properties are applied after the named colours on the same block.
			for (var p = 0; p < additionalProperties.Length; p++) {
				MaterialBlockPropertyUtils.ApplyProperties(rendererList[i].mtlBlock, additionalProperties[p]);
			}
			rendererList[i].Apply();
		}
	}
}
