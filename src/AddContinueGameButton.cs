/*
 * A menu button that continues the saved game. It is shown only when the active player has
 * progress, checked each time the parent canvas is about to show. A click hides every managed
 * panel, then loads the overworld.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddContinueGameButton : AddOptionsButton {
	public ShowHideCanvasManager canvasManager;
    [DefaultSelf]
    public CanvasGroupShowHideAnimator canvasParent;

    private void Start() {
        // Falls back to the nearest manager up the hierarchy when none is assigned.
        if (canvasManager == null) {
            canvasManager = GetComponentInParent<ShowHideCanvasManager>();
        }

        if (canvasParent != null) {
            canvasParent.OnWillShow += CanvasParent_OnWillShow;
        }
    }

    private void OnDestroy() {
        if (canvasParent != null) {
            canvasParent.OnWillShow -= CanvasParent_OnWillShow;
        }
    }

    private void CanvasParent_OnWillShow() {
        button.gameObject.SetActive(Progression.activePlayerData.HasProgress());
    }

    public override void OnClickButton() {
        base.OnClickButton();

        if (canvasManager != null) {
            canvasManager.HideAll();
        }

        GameLoadingScreen.LoadIntoOverworld();
    }
}
