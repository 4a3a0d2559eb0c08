/*
 * Writes named scene colours into a Selectable's colour block at Start and again whenever scene
 * lighting changes.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Selectable))]
public class UINamedButtonColour : MonoBehaviour, IEditModeBehaviour {


    [DefaultSelf(PropertyFlags.DISABLED)]
	public Selectable button;

	public SceneNamedColour normal;
    public SceneNamedColour highlighted;
    public SceneNamedColour disabled;
    public SceneNamedColour pressed;
	public bool editorDebugSelected;


	void Start() {
		SceneLightingController.OnSceneLightingChanged += UpdateColours;
		UpdateColours();
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
	}

	void UpdateColours() {
		if (button != null) {

            // ColorBlock is a struct, so the copy is edited and then assigned back; any state
            // whose named colour reports no colour keeps its current value.
            var colors = button.colors;
			if (normal.HasColour()) {
                colors.normalColor = normal.colour;
			}

			if (highlighted.HasColour()) {
                colors.highlightedColor = highlighted.colour;
			}

			if (pressed.HasColour()) {
                colors.pressedColor = pressed.colour;
			}

			if (disabled.HasColour()) {
                colors.disabledColor = disabled.colour;
			}

            button.colors = colors;
		}
	}
				

}
