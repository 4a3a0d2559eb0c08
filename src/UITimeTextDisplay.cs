/*
 * Writes the current time of the chosen time type into a Text each frame. In format, {0} is the
 * short clock string and {1} is the raw seconds.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class UITimeTextDisplay : MonoBehaviour {

	[DefaultSelf]
	public Text text;
	public TimeType timeType;

	[Infobox("{0} = Formatted time '00:00'    {1:00.00} = seconds")]
	public string format = "{0} ({1:00.00})";

	/// <summary>
	/// Falls back to the Text on this object if none was assigned.
	/// </summary>
	void Start() {
		if (text == null) {
			text = GetComponent<Text>();
		}
	}

	void Update() {
		float time = TimeTypeUtils.GetTime( timeType );
		text.text = string.Format( format, TimeGUI.FormatTimeShort( time ), time );
	}

}
