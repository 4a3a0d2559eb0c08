/*
 * Shows a slider value as two runs of characters, filled and empty, whose lengths add up to
 * totalCount. After each change it rebuilds the container layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextSlider : MonoBehaviour, IEditModeBehaviour {

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Slider slider;
	public int totalCount;

	public Text onText, offText;

	[DefaultSelf]
	public RectTransform container;

	public char onChar = '|';
	public char offChar = '|';

	public void OnEnable() {
		slider.onValueChanged.AddListener( OnSliderValueChanged );
	}

	public void OnDisable() {
		slider.onValueChanged.RemoveListener( OnSliderValueChanged );
	}

	void OnSliderValueChanged(float value) {
		// The split uses the slider's normalized value, not the raw value; totalCount 10 at 0.46
		// gives 5 on-characters and 5 off.
		int onCount = Mathf.RoundToInt( totalCount * slider.normalizedValue );
		int offCount = totalCount - onCount;

		if (onText != null && offText != null) {
			string onString = new string( onChar, onCount );
			string offString = new string( offChar, offCount );

			onText.text = onString;
			offText.text = offString;

			onText.SetLayoutDirty();
			offText.SetLayoutDirty();
		}

		// Forcing the rebuild resizes the container within this frame instead of at the next
		// layout pass.
		LayoutRebuilder.ForceRebuildLayoutImmediate( container );
	}
}
