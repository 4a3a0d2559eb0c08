/*
 * Two-choice toggle mirroring whether the game runs fullscreen. Enabling it syncs the toggle to
 * Screen.fullScreen, user changes switch the mode at the current resolution, and Update checks
 * every frame for mode changes made elsewhere.
 */
using UnityEngine;

public class AddOptionsFullscreenToggle : AddOptionsToggle
{
    [ConstInEditor] public int Enabled;
    [ConstInEditor] public int Disabled = 1;

    private void OnEnable()
    {
        toggle.ForceSelection((!IsFullscreen) ? Disabled : Enabled);
        toggle.OnToggleValueChanged += Toggle_OnToggleValueChanged;
    }

    private void OnDisable()
    {
        toggle.OnToggleValueChanged -= Toggle_OnToggleValueChanged;
    }

    private bool IsFullscreen
    {
        get { return Screen.fullScreen; }
        set
        {
            // SetResolution is only called when the mode actually differs, and it keeps the
            // current width and height.
            if (Screen.fullScreen != value)
            {
                if (value)
                    Screen.SetResolution(Screen.width, Screen.height, true);
                else
                    Screen.SetResolution(Screen.width, Screen.height, false);
            }
        }
    }

    private void Toggle_OnToggleValueChanged(int selected)
    {
        IsFullscreen = selected != Disabled;
    }

    private void Update()
    {
        // Any index other than Enabled reads as windowed here, so a mismatch with the real mode
        // forces the toggle back to Enabled or Disabled.
        bool setting = toggle.selected == Enabled;
        if (Screen.fullScreen != setting)
        {
            toggle.ForceSelection((!Screen.fullScreen) ? Disabled : Enabled);
        }
    }
}
