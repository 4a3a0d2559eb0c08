using UnityEngine;
using UnityEngine.Events;
using Rewired;

// Manages the UI toggle component for controlling vibration/rumble
public class AddOptionsVibrationToggle : AddOptionsToggle 
{
	/// <summary>
	/// These are toggle option indices: option 0 means on and option 1 means off.
	/// </summary>
	public int Enabled;
	public int Disabled = 1;

	[DefaultSelf]
	public CanvasGroupShowHideAnimator canvasParent;

	//Lifecycle methods

	void Start()
	{
		// Init toggle to the current vibration setting
		toggle.ForceSelection(VibrationEnabled ? Enabled : Disabled);

		// Bind events to update the visibility and selectable state when a controller is connected or disconnected
		ReInput.ControllerConnectedEvent += HandleControllerConnectedEvent;
		// These Rewired handlers are added in Start and removed in OnDestroy.
		ReInput.ControllerDisconnectedEvent += HandleControllerDisconnectedEvent;

		//Bind events to update the visibility and selectable state when the menu is shown
		if(canvasParent != null)
		{
			canvasParent.OnWillShow += CanvasParent_OnWillShow;
		}
	}

	void HandleControllerConnectedEvent(ControllerStatusChangedEventArgs controllerStatusChangedEventArgs)
	{
		EnsureVisibilityAndSelectionState();
	}

	void HandleControllerDisconnectedEvent(ControllerStatusChangedEventArgs controllerStatusChangedEventArgs)
	{
		EnsureVisibilityAndSelectionState();
	}

	/// <summary>
	/// Handles visibility and selection state when the parent UIPanel is show (e.g. in the pause and options menus).
	/// </summary>
	void CanvasParent_OnWillShow()
	{
		EnsureVisibilityAndSelectionState();
	}

	/// <summary>
	/// Manage the visibility and selection state of the toggle
	/// </summary>
	void EnsureVisibilityAndSelectionState()
	{
		// The toggle is shown only where rumble is supported; it is re-checked on controller
		// changes and each time the panel shows.
		bool isRumbleSupported = RumbleManager.IsRumbleSupportedOnPlatform;

		//Set the visibility
		if(toggle.gameObject.activeSelf != isRumbleSupported)
		{
			toggle.gameObject.SetActive(isRumbleSupported);
			
			//Set the selection
			if(isRumbleSupported)
			{
				toggle.ForceSelection(VibrationEnabled ? Enabled : Disabled);
			}
		}
	}

    bool VibrationEnabled
    {
        get { return RumbleManager.RumbleEnabled; }
        set
        {
			// Without a RumbleManager instance the rumble state is left alone, but the saved
			// preference is still written.
			if (SingletonMonoBehaviour<RumbleManager>.HasInstance())
			{
				RumbleManager.RumbleEnabled = value;
	            // A rumble pulse confirms the setting only when it is switched on.
	            if (value)
	                SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.enableRumble);
			}
			
			// The preference is written only after progression data has loaded, and only when the
			// value differs.
			if (Progression.IsDataLoaded &&
			    Progression.activePlayerData.gamePreferences.VibrationEnabled != value)
			{
				Progression.activePlayerData.gamePreferences.VibrationEnabled = value;
			}
        }
    }
		
	void OnEnable()
	{
		// Init toggle to the current vibration setting
		toggle.ForceSelection(VibrationEnabled ? Enabled : Disabled);
		toggle.OnToggleValueChanged += Toggle_OnToggleValueChanged;
	}

	void OnDisable()
	{
		toggle.OnToggleValueChanged -= Toggle_OnToggleValueChanged;
	}

	void OnDestroy()
	{
		ReInput.ControllerConnectedEvent -= HandleControllerConnectedEvent;
		ReInput.ControllerDisconnectedEvent -= HandleControllerDisconnectedEvent;
	}

	void Toggle_OnToggleValueChanged(int selected)
	{
		// Any option other than Disabled counts as on.
		VibrationEnabled = selected != Disabled;
	}	
}
