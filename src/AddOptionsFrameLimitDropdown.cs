/*
 * Dropdown for the graphics frame limit, whose index maps directly onto FrameLimitingOption
 * values. The selection shown is resynced from GraphicsQualityManager when the parent canvas is
 * about to show and whenever the quality level changes while enabled.
 */
using UnityEngine;

public class AddOptionsFrameLimitDropdown : AddOptionsDropdown
{
    [DefaultParent]
    public CanvasGroupShowHideAnimator canvasParent;

    public void Awake()
    {
        if (canvasParent != null)
        {
            canvasParent.OnWillShow += HandleOnWillShow;
        }
    }

    private void OnDestroy()
    {
        if (canvasParent != null)
        {
            canvasParent.OnWillShow -= HandleOnWillShow;
        }
    }

    public void HandleOnWillShow()
    {
        ForceSelection((int)GraphicsQualityManager.instance.FrameLimitingOption);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
    }

    private void HandleOnQualityLevelChanged()
    {
        ForceSelection((int)GraphicsQualityManager.instance.FrameLimitingOption);
    }

    protected override void HandleOnValueChanged(int selection)
    {
        GraphicsQualityManager.instance.FrameLimitingOption = (FrameLimitingOption)selection;
        // The value is read back after it is written, so the dropdown shows the value the manager
        // ends up holding rather than the raw choice.
        ForceSelection((int)GraphicsQualityManager.instance.FrameLimitingOption);
    }
}
