/*
 * A menu toggle that switches one of two cheat flags, chosen by the cheat field. The toggle
 * indices Enabled and Disabled map to the flag's true and false. The flag is read into the toggle
 * at Start and each time the parent canvas is about to show, and written back on every change
 * while enabled. The subtitle gets a format parameter matching the input style, and its icons are
 * swapped whenever its text updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddOptionsCheatsToggle : AddOptionsToggle {

    public enum Cheat {
        BigHeadMode,
        SpeedRunner,
    }

    /// <summary>
    /// These are the toggle indices for the on and off states; with the defaults, index 0 means on
    /// and 1 means off.
    /// </summary>
    public int Enabled;
    public int Disabled = 1;

    public LocalisedString subTitle;
    public string buttonParam;
    public string consoleSpace;

    [DefaultSelf]
    public CanvasGroupShowHideAnimator canvasParent;
    public Cheat cheat;

    public override Selectable AddToMenu(Transform parentContainer) {
        Selectable selectable = base.AddToMenu(parentContainer);

        if (toggle.subtitle != null) {
            toggle.subtitle.localisedString = subTitle;
            toggle.subtitle.formatParamaters = new object[]{buttonParam};
        }

        return selectable;
    }

    void Start() {
        if (canvasParent != null) {
            canvasParent.OnWillShow += CanvasParent_OnWillShow;
        }
        // Icons depend on the subtitle text, so they are refreshed each time that text updates.
        if (toggle.subtitle != null) {
            toggle.subtitle.OnTextUpdated += Subtitle_OnTextUpdated;
        }

        // reset to data
        CanvasParent_OnWillShow();
    }

    void CanvasParent_OnWillShow() {
        switch (cheat) {
            case Cheat.BigHeadMode:
                // For example, with the defaults and the flag set, index 0 is selected; with the
                // flag clear, index 1.
                toggle.ForceSelection(!BigHairCheat.EnableMassiveHair ? Disabled : Enabled);
                break;
            case Cheat.SpeedRunner:
                toggle.ForceSelection(!InputManager.EnableSpeedHacks ? Disabled : Enabled);
                if (toggle.subtitle != null) {
                    // Set suffices based on input device we are using.
                    if (ActiveControllerUI.activeInputStyle != InputStyle.Keyboard) {
                        toggle.subtitle.formatParamaters = new object[]{consoleSpace};
                    } else {
                        toggle.subtitle.formatParamaters = new object[]{buttonParam};
                    }
                }
                break;
        }

    }

    void OnEnable() {
        toggle.OnToggleValueChanged += Toggle_OnToggleValueChanged;
    }

    void OnDisable() {
        toggle.OnToggleValueChanged -= Toggle_OnToggleValueChanged;
    }

    void Toggle_OnToggleValueChanged(int selected) {
        switch (cheat) {
            case Cheat.BigHeadMode:
                // Any index other than Enabled turns the cheat off.
                BigHairCheat.EnableMassiveHair = selected == Enabled;
                break;
            case Cheat.SpeedRunner:
                InputManager.EnableSpeedHacks = selected == Enabled;
                break;
        }
    }

    private void Subtitle_OnTextUpdated()
    {
        UpdateGameIcon();
    }

    private void UpdateGameIcon()
    {
        // Determine whether we display the keyboard text.
        bool isConsoleString = this.toggle.subtitle.localisedString.ToString().StartsWith("{0}");
        // A subtitle starting with the placeholder puts the parameter first, so only the left icon
        // shows; otherwise only the right one does. On keyboard both stay hidden.
        bool showXboxLeft = ActiveControllerUI.activeInputStyle != InputStyle.Keyboard ? isConsoleString : false;
        bool showXboxRight = ActiveControllerUI.activeInputStyle != InputStyle.Keyboard ? !isConsoleString : false;


        if (toggle.iconForNonKeyboard_left != null)
        {
            toggle.iconForNonKeyboard_left.gameObject.SetActive(showXboxLeft);
        }
        if (toggle.iconForNonKeyboard_right != null)
        {
            toggle.iconForNonKeyboard_right.gameObject.SetActive(showXboxRight);
        }
    }


}
