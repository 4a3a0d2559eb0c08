using UnityEngine;
using UnityEngine.UI;

//Inherits the functionality of MenuButton but adds a slider which is triggered on confirm, hides text
[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class MenuButtonSlider : MenuButton {

	public Slider slider;
	public CanvasGroup sliderGroup;

	// Use this for initialization
	void Start () {
		button.onClick.AddListener (OnButtonClick);

		// Cancel on the slider returns selection to the button.
		HandleUICancel handleCancel = GameObjectUtils.GetOrAddComponent<HandleUICancel>(slider);
		handleCancel.OnCancelPressed += OnCancelPressed;
	}

	void OnCancelPressed()
	{
		button.Select();
	}

	//When the button is pressed, show the slider
	void OnButtonClick () {
		slider.Select();
	}

	//When the slider is selected, keep the text box invisible
	void Update (){
		// The class also runs in edit mode, where there may be no current EventSystem.
		if (UnityEngine.EventSystems.EventSystem.current != null){
		if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == slider.gameObject) {
				// A duration of 0 swaps the label and slider at once, every frame.
				label.text.CrossFadeAlpha(0f, 0f, false);
				sliderGroup.alpha = 1f;
			} else {
				label.text.CrossFadeAlpha(1f, 0f, false);
				sliderGroup.alpha = 0f;
			}
		}
	}
}
