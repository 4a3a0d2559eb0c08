/*
 * Shows the text of each UpdateStatusEvent on this object's Text component, then clears it. The
 * text stays fully opaque for textHoldTime (0.5 s) and then fades linearly to zero alpha over the
 * event's displayTime. It is emptied once both have passed. A new event replaces the text and
 * restarts the timing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusUpdates : MonoBehaviour {

	public class UpdateStatusEvent : GameEvent {

		public readonly string text;
		public readonly float displayTime;

		/// <summary>
		/// displayTime defaults to one second.
		/// </summary>
		public UpdateStatusEvent( string text, float displayTime = 1f ) {
			this.text = text;
			this.displayTime = displayTime;
		}
	}

	private Text txt;

	private double lastTimeUpdate = -1;
	private float displayTime;

	private float textHoldTime = .5f;
	private bool isDisplaying;

	void Awake() {
		txt = GetComponent<Text>();
		if ( txt )
			txt.text = string.Empty;
		Events.instance.AddListener<UpdateStatusEvent>( UpdateStatus );
	}

	void OnDestroy() {
		Events.instance.RemoveListener<UpdateStatusEvent>( UpdateStatus );
	}

	void UpdateStatus( UpdateStatusEvent e ) {
		// Without a Text component, events are ignored.
		if ( txt ) {
			txt.text = e.text;
			txt.color = Color.white;
			displayTime = e.displayTime;
			lastTimeUpdate = Time.time;
			isDisplaying = true;
		}
	}

	void Update() {
		if ( !txt )
			return;

		if ( isDisplaying ) {
			if ( Time.time - lastTimeUpdate >= displayTime + textHoldTime ) {
				isDisplaying = false;
				txt.text = string.Empty;
				txt.color = Color.white;
			} else if ( Time.time - lastTimeUpdate >= textHoldTime ) {
				var color = Color.white;
				// For example, with displayTime 1 and 0.9 s since the event, alpha = 1 − (0.9 −
				// 0.5) / 1 = 0.6.
				color.a = Mathf.Clamp01( 1.0f - (float)( Time.time - lastTimeUpdate - textHoldTime ) / displayTime );
				txt.color = color;
			}
		}

	}
}
