/*
 * A graphics options dropdown bound to GraphicsQualityManager.AntiAliasing. It follows the manager
 * when the parent canvas is about to show and on quality level changes while enabled. A user pick
 * is stored on the manager and then read back, so the dropdown shows what the manager keeps.
 */
using UnityEngine;

public class AddOptionsAntiAliasingDropdown : AddOptionsDropdown {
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
        ForceSelection((int)GraphicsQualityManager.instance.AntiAliasing);
    }

    protected override void OnEnable() {
        base.OnEnable();
        // This is subscribed only while enabled, so a disabled dropdown ignores quality changes
        // until it is next shown.
        GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
    }

    protected override void OnDisable() {
        base.OnDisable();
        GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
    }

    void HandleOnQualityLevelChanged() {
        // reset to data
        ForceSelection((int)GraphicsQualityManager.instance.AntiAliasing);
    }

    protected override void HandleOnValueChanged(int selected) {
        GraphicsQualityManager.instance.AntiAliasing = (AntiAliasing)selected;

        // reset to data
        ForceSelection((int)GraphicsQualityManager.instance.AntiAliasing);
    }
}
