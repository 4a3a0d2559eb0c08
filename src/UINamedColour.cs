/*
 * Sets the graphic's colour to a named scene colour at Start and on every scene lighting change.
 * ExecuteInEditMode lets it run in the editor as well.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class UINamedColour : MonoBehaviour, IEditModeBehaviour {

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Graphic graphic;

	public SceneNamedColour colour;

	void Start() {
		UpdateColours();
		SceneLightingController.OnSceneLightingChanged += UpdateColours;
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
	}

	void UpdateColours() {
		if (graphic != null) {
			graphic.color = colour.colour;
		}
	}
				

}
