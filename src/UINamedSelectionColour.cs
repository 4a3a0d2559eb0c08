/*
 * Colours a graphic with one of two named scene colours, depending on whether a selectable is
 * currently selected. It recolours at Start, on scene lighting changes, and on the selectable's
 * selection-changed event.
 */
using UnityEngine;
using UnityEngine.UI;
using FormerlySerializedAsAttribute = UnityEngine.Serialization.FormerlySerializedAsAttribute;


[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class UINamedSelectionColour : MonoBehaviour, IEditModeBehaviour {

	/// <summary>
	/// This must also implement ISelectableAccessor. Otherwise the Selectable property casts it to
	/// null, no selection listener is added, and the graphic stays in the normal colour.
	/// </summary>
	[RequireInterface(typeof(ISelectableAccessor))]
	[FormerlySerializedAs("selectableButton")]
	public Selectable selectable;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Graphic graphic;

	public SceneNamedColour normal;
	public SceneNamedColour selected;


	public ISelectableAccessor Selectable {
		get { return selectable as ISelectableAccessor; }
	}

	void Start() {
		UpdateColours();
		SceneLightingController.OnSceneLightingChanged += UpdateColours;

		if (Selectable != null)
			Selectable.onSelectionChanged.AddListener(OnSelectionChanged);
	}

	void OnDestroy() {
		SceneLightingController.OnSceneLightingChanged -= UpdateColours;

		if (Selectable != null)
			Selectable.onSelectionChanged.RemoveListener(OnSelectionChanged);
	}

	void OnSelectionChanged(ISelectableAccessor selectable, SelectionHelper.UISelectionState state) {
		UpdateColours();
	}

	void UpdateColours() {
		if (graphic != null) {
			// With no selectable assigned, the normal colour is used.
			if (selectable != null && Selectable.IsSelected()) {
				graphic.color = selected.colour;
			} else {
				graphic.color = normal.colour;
			}
		}
	}



}
