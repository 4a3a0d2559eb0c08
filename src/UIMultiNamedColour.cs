/*
 * Paints every non-null graphic in the list with one named scene colour, at Start and again
 * whenever scene lighting changes.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIMultiNamedColour : MonoBehaviour, IEditModeBehaviour {

	public Graphic[] graphics;

	public SceneNamedColour colour;

	void Start() {

		UpdateColours();
		SceneLightingController.OnSceneLightingChanged += UpdateColours;

	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
	}

	void UpdateColours() {

		foreach (var graphic in graphics) {
			if (graphic != null) {
				graphic.color = colour.colour;
			}
		}

	}



}
