/*
 * Button hookup for opening a controller applet with the settings in RequestData. ShouldBeEnabled
 * returns false, so Start hides the target button and never attaches the click handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SwitchControllerAppletButton : MonoBehaviour, IEditModeBehaviour
{
	[Serializable]
	public struct RequestData
	{
		public byte playerCountMin;
		public byte playerCountMax;
		public bool enableTakeOverConnection;
		public bool enableLeftJustify;
		public bool enablePermitJoyDual;
		public bool enableSingleMode;

		public void ShowControllerApplet()
		{
		}
	}

	public Button					targetButton;
	public CreatePlatformControllerGUI platformGUI;
	/// <summary>
	/// Defaults ask for exactly one player.
	/// </summary>
	public RequestData data = new RequestData(){ playerCountMin = 1, playerCountMax = 1,
												 enableTakeOverConnection = true, enableLeftJustify = true,
												 enablePermitJoyDual = true, enableSingleMode = false,};

	public static bool ShouldBeEnabled()
	{
		return false;
	}

	private void Start()
	{
		if (targetButton != null)
		{
			targetButton.gameObject.SetActive(ShouldBeEnabled());
			
			// The listener is attached under the same condition that shows the button, so a hidden
			// button gets no handler.
			if (ShouldBeEnabled())
			{
				targetButton.onClick.AddListener(HandleButtonClick);
			}
		}
	}

	private void HandleButtonClick()
	{
		data.ShowControllerApplet();
	}
}
