/*
 * Applies a named scene colour to the graphic with its alpha replaced by the alpha field, at Start
 * and on each scene lighting change.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class UINamedColourWithAlpha : MonoBehaviour, IEditModeBehaviour {

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Graphic graphic;

	public SceneNamedColour colour;
    public float alpha;

	void Start() {
		UpdateColours();
		SceneLightingController.OnSceneLightingChanged += UpdateColours;
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
	}

	void UpdateColours() {
		if (graphic != null) {
			graphic.color = colour.colour.WithAlpha(alpha);
		}
	}
				

}
