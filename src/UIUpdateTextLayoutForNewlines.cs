/*
 * Resizes a layout element to fit localised text: on each text update, preferred height becomes
 * baseHeight plus addHeightPerLine for every newline.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIUpdateTextLayoutForNewlines : MonoBehaviour, IEditModeBehaviour {

    [DefaultSelf]
    public LocalisedUIText text;

	public LayoutElement layout;
	public float baseHeight = 100f;
	public float addHeightPerLine = 20f;

    void Start() {
        text.OnTextUpdated += Text_OnTextUpdated;
    }

    void Text_OnTextUpdated() {

		if (text != null && text.text != null && layout != null) {
            var newLines = text.text.text.Count( '\n' );

			// With the defaults, two newlines give 100 + 20 × 2 = 140.
			layout.preferredHeight = baseHeight + (addHeightPerLine * newLines);
		}

    }


}
