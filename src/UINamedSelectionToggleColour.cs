/*
 * Picks one of four named scene colours for a graphic from two inputs: the button's selection
 * state and the isOn flag. It recolours at Start, on lighting changes, on selection changes and on
 * every isOn assignment.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class UINamedSelectionToggleColour : MonoBehaviour, IEditModeBehaviour {

	/// <summary>
	/// Required: Start, OnDestroy and UpdateColours all use it without a null check.
	/// </summary>
	public ButtonWithSelection selectableButton;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Graphic graphic;

	public SceneNamedColour normalOn;
	public SceneNamedColour selectedOn;
	public SceneNamedColour normalOff;
    public SceneNamedColour selectedOff;

	bool _isOn;

	public bool isOn {
		get { return _isOn; }
		set {
			_isOn = value;
			UpdateColours();
		}
	}

	void Start() {
		UpdateColours();
		selectableButton.onSelectionChanged.AddListener(SelectedStateChanged);
		SceneLightingController.OnSceneLightingChanged += UpdateColours;
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;
		selectableButton.onSelectionChanged.RemoveListener(SelectedStateChanged);
	}

	void SelectedStateChanged(ISelectableAccessor button, SelectionHelper.UISelectionState state) {
		UpdateColours();
	}

	/// <summary>
	/// For example, selected with isOn false gives selectedOff, and not selected with isOn true
	/// gives normalOn.
	/// </summary>
	void UpdateColours() {
		if (graphic != null) {
			if (selectableButton.IsSelected()) {
				graphic.color = isOn ? selectedOn.colour : selectedOff.colour;
			} else {
				graphic.color = isOn ? normalOn.colour : normalOff.colour;
			}
		}
	}



}
