/*
 * Plays the rumble manager's menu cancel effect once each time the assigned Button is clicked; the
 * listener is added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCancelRumble : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public Button button;

	private void Start()
	{
		button.onClick.AddListener(HandleButtonOnClick);
	}

	private void HandleButtonOnClick()
	{
		SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.menuCancel);
	}
}
