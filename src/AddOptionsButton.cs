/*
 * A base for option entries shown as a single menu button. AddToMenu builds the button from a
 * prefab. While enabled, clicks go to OnClickButton, which is empty here for subclasses to
 * override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AddOptionsButton : AddOptionsComponent {
    [ConstInEditor]
    public MenuButton button;
    public MenuButton buttonPrefab;
    public LocalisedString title;

    public override Selectable GetSelectable() {
        return button.button;
    }

    public override Selectable AddToMenu(Transform parentContainer) {
        // The previous instance is destroyed before rebuilding, so repeated calls leave one button
        // under the container.
        if (button != null) {
            button.gameObject.SafeDestroy();
        }

        button = buttonPrefab.CreateFromPrefab(parentContainer);
        button.label.localisedString = title;
        return button.button;
    }

    public virtual void OnEnable() {
        button.button.onClick.AddListener(OnClickButton);
    }

    public virtual void OnDisable() {
        button.button.onClick.RemoveListener(OnClickButton);
    }

    public virtual void OnClickButton() {}
}
