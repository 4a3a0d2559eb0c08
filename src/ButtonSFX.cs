/*
 * Fires the onClick trigger every time the referenced button is clicked, starting from Start.
 */
using UnityEngine;
using UnityEngine.UI;

// A basic monobehaviour for calling sounds on button presses
[System.Serializable]
public class ButtonSFX : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public Button					button;

	/// <summary>
	/// By default plays the ButtonPress group at full volume.
	/// </summary>
	public SFXGroupTrigger			onClick				= new SFXGroupTrigger { groupname = "ButtonPress", action = SFXEventType.Play, playVolume = 1.0f };

	private void Start()
	{
		button.onClick.AddListener(HandleButtonOnClick);
	}

	private void HandleButtonOnClick()
	{
		onClick.Fire();
	}
}
