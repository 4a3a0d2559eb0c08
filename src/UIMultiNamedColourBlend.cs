/*
 * Blends two named scene colours by blend and applies the result to every non-null graphic each
 * frame. The named colours are read and cached only at Start and on lighting changes, so Update
 * only performs the lerp.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIMultiNamedColourBlend : MonoBehaviour, IEditModeBehaviour {

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Graphic[] graphics;

	public SceneNamedColour colour1;
	public SceneNamedColour colour2;

	private Color colour1Cached;
	private Color colour2Cached;

	[Range(0f, 1f)] public float blend;

	void Start() {

		UpdateColours();
		SceneLightingController.OnSceneLightingChanged += UpdateColours;
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
	}

	void UpdateColours() {
		colour1Cached = colour1.colour;
		colour2Cached = colour2.colour;
	}

	void Update() {
		Color c = Color.Lerp(colour1Cached, colour2Cached, blend);

		foreach (var graphic in graphics) {
			if (graphic != null) {
				graphic.color = c;
			}
		}
	}



}
