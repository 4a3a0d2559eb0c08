/*
 * Binds a two-choice toggle to the saved controller sounds preference: once save data is ready the
 * toggle shows the stored value, and user changes write back to the active player data.
 */
using UnityEngine;

public class AddOptionsControllerSoundsToggle : AddOptionsToggle
{
    /// <summary>
    /// Toggle indices for the two states; when the preference is written, any index other than
    /// Disabled counts as enabled.
    /// </summary>
    public int Enabled;
    public int Disabled = 1;
    [DefaultSelf]
    public CanvasGroupShowHideAnimator canvasParent;

    private void Start()
    {
        Progression.AddCallbackWhenSaveDataIsReady(SaveDataReadyCallback);
        if (canvasParent != null)
        {
            canvasParent.OnWillShow += CanvasParent_OnWillShow;
        }
    }

    private void OnDestroy()
    {
        Progression.RemoveCallbackWhenSaveDataIsReady(SaveDataReadyCallback);
    }

    private void CanvasParent_OnWillShow()
    {
        base.toggle.gameObject.SetActive(false);
    }

    private void SaveDataReadyCallback(PlayerSaveData playerSaveData)
    {
        base.toggle.ForceSelection((!playerSaveData.gamePreferences.ControllerSoundsEnabled) ? Disabled : Enabled);
    }

    private void OnEnable()
    {
        base.toggle.OnToggleValueChanged += Toggle_OnToggleValueChanged;
    }

    private void OnDisable()
    {
        base.toggle.OnToggleValueChanged -= Toggle_OnToggleValueChanged;
    }

    private void Toggle_OnToggleValueChanged(int selected)
    {
        // Changes made before save data loads are not stored; SaveDataReadyCallback applies the
        // saved value once it is ready.
        if (Progression.IsDataLoaded)
        {
            Progression.activePlayerData.gamePreferences.ControllerSoundsEnabled = (selected != Disabled);
        }
    }
}
