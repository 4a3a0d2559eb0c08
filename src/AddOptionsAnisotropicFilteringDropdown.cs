/*
 * A graphics options dropdown bound to the anisotropic filtering setting of
 * GraphicsQualityManager. The selection is synced from the manager when the parent canvas is about
 * to show and, while enabled, on every quality level change. A user pick is written to the manager
 * and then read back into the dropdown.
 */
using UnityEngine;

public class AddOptionsAnisotropicFilteringDropdown : AddOptionsDropdown
{
    [DefaultParent]
    public CanvasGroupShowHideAnimator canvasParent;

    public void Awake() {
        if (canvasParent != null) {
            canvasParent.OnWillShow += HandleOnWillShow;
        }

    }

    private void OnDestroy() {
        if (canvasParent != null) {
            canvasParent.OnWillShow -= HandleOnWillShow;
        }
    }

    public void HandleOnWillShow() {
        ForceSelection((int)GraphicsQualityManager.instance.AnisotropicFiltering);
    }

    protected override void OnEnable() {
        base.OnEnable();
        GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
    }

    protected override void OnDisable() {
        base.OnDisable();
        GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
    }

    void HandleOnQualityLevelChanged() {
        // reset to data
        ForceSelection((int)GraphicsQualityManager.instance.AnisotropicFiltering);
    }

    /// <summary>
    /// The dropdown then shows the value the manager holds rather than the raw pick, so the two
    /// cannot drift apart.
    /// </summary>
    protected override void HandleOnValueChanged(int selected) {
        GraphicsQualityManager.instance.AnisotropicFiltering = (AnisotropicFilteringQuality)selected;

        // reset to data
        ForceSelection((int)GraphicsQualityManager.instance.AnisotropicFiltering);
    }
}
