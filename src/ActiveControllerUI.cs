/*
 * Works out which kind of input device the player is using and announces changes to it. Each
 * frame, Update classifies the first joystick Rewired reports and sets the static
 * activeInputStyle. Rewired's last-active-controller callback also sets it, through
 * HandleActiveControllerChanged. The setter raises OnControlStyleDidChange only when the value
 * differs. This component listens to that event and pushes the matching axis sensitivity curve
 * into InputManager. The style state is static, so every instance shares it.
 */
using UnityEngine;
using System;
using Rewired;

public class ActiveControllerUI : MonoBehaviour
{  
    public float SWITCH_TIMEOUT = 5f;

    /// <summary>
    /// Requests exactly one player, since playerCountMin and playerCountMax are both 1.
    /// </summary>
    public SwitchControllerAppletButton.RequestData switchAppletData = new SwitchControllerAppletButton.RequestData
    {
        playerCountMin = 1,
        playerCountMax = 1,
        enableTakeOverConnection = true,
        enableLeftJustify = true,
        enablePermitJoyDual = true,
        enableSingleMode = true,
    };

    /// <summary>
    /// Each value is an index into horizontalAxisSensitivity through EnumBackedArray, so reordering
    /// these values remaps the curves.
    /// </summary>
    public enum JoystickSensitivity {
        Default,
        SwitchJoycon,
        SwitchProControl,
    }

    [EnumBackedArray(typeof(JoystickSensitivity))]
    public AnimationCurve[] horizontalAxisSensitivity = new[] {
        AnimationCurve.Linear(-1, -1, 1, 1),
    };

    public string FIXME_TODO = "CONTROLLER SUPPORT - when the user comes back with a single joycon, SHOW THE APPLET";

    public string SwitchDoco = "https://developer.nintendo.com/html/online-docs/g1kr9vj6-en/document.html?doc=Packages/Docs/Guides/controller_guide/NintendoSwitch-Controller_Guide.html?docname=Controller%20Guide";

    /// <summary>
    /// Holds the style from the most recent Rewired callback; Update falls back to it when no
    /// joystick is detected.
    /// </summary>
    static InputStyle _lastActiveInput;
    /// <summary>
    /// Caches the style Update last detected, so activeInputStyle is only reassigned when detection
    /// actually changes.
    /// </summary>
    static InputStyle _activeJoystick;
    
    float switchInputTimeout;

    /// <summary>
    /// Any value other than Unknown replaces the detected joystick style in Update.
    /// </summary>
    public InputStyle _editorOverrideHack;

    static InputStyle _activeInputStyle;
    public static InputStyle activeInputStyle {
        get {
            return _activeInputStyle;
        }
        set {
            // Assigning the current value does nothing, so listeners fire once for each real
            // change.
            if (_activeInputStyle != value) {
                _activeInputStyle = value;
                _onControlStyleDidChange.CallSafe(_activeInputStyle);
            }
        }
    }

    /// <summary>
    /// Styles other than the Switch ones use the Default slot.
    /// </summary>
    public AnimationCurve GetAxisSensitivityCurve(InputStyle inputStyle) {
        switch(inputStyle) {
            case InputStyle.Switch_ProController:
                return horizontalAxisSensitivity.GetClamped((int)JoystickSensitivity.SwitchProControl);
            case InputStyle.Switch_DualJoycon:
            case InputStyle.Switch_HorzJoycon:
                return horizontalAxisSensitivity.GetClamped((int)JoystickSensitivity.SwitchProControl);
            default:
                return horizontalAxisSensitivity.GetClamped((int)JoystickSensitivity.Default);

        }
    }

    public static InputStyle GetActiveInput() {
        return activeInputStyle;
    }

    static Action<InputStyle> _onControlStyleDidChange;
    public static event Action<InputStyle> OnControlStyleDidChange {
        add { _onControlStyleDidChange += value; }
        remove { _onControlStyleDidChange -= value; }
    }

    /// <summary>
    /// Both registrations must be undone in OnDestroy, because the static event would otherwise
    /// keep calling into this destroyed component.
    /// </summary>
    public void Start() {

        ReInput.controllers.AddLastActiveControllerChangedDelegate(HandleActiveControllerChanged);
        OnControlStyleDidChange += ActiveControllerUI_OnControlStyleDidChange;
    }

    
    public void OnDestroy() {
        OnControlStyleDidChange -= ActiveControllerUI_OnControlStyleDidChange;
        // Rewired may already be shut down when this object is destroyed, for example on quit, so
        // removal is skipped then.
        if(ReInput.isReady && ReInput.controllers!=null)
            ReInput.controllers.RemoveLastActiveControllerChangedDelegate(HandleActiveControllerChanged);
    }

    void ActiveControllerUI_OnControlStyleDidChange(InputStyle inputStyle) {
        InputManager.axisSentivityCurve = GetAxisSensitivityCurve(inputStyle);
    }
    
    public void Update() {

        // Example: if the joystick is unplugged, GetBestJoystick returns Unknown, so
        // activeInputStyle falls back to _lastActiveInput.
        InputStyle bestJoystick = GetBestJoystick();
        if (_editorOverrideHack != InputStyle.Unknown) {
            bestJoystick = _editorOverrideHack;
        }

        if (_activeJoystick != bestJoystick) {
            _activeJoystick = bestJoystick;

            if (_activeJoystick == InputStyle.Unknown) {
                activeInputStyle = _lastActiveInput;
            } else {
                activeInputStyle = _activeJoystick;
            }
        }
    }

    void HandleActiveControllerChanged(Controller controller) {
        // Mouse and custom controllers are ignored. A keyboard passes the check and is classified
        // by the platform fallback, for example as Keyboard on desktop.
        if(controller.type != ControllerType.Mouse &&  controller.type != ControllerType.Custom)  {
            InputStyle inputStyle = GetStyleOfJoyStick(controller);
            // Compares against the last callback's style, not activeInputStyle. A repeat callback
            // from the same device therefore does not undo a change that Update made.
            if (_lastActiveInput != inputStyle) {
                _lastActiveInput = inputStyle;
                activeInputStyle = inputStyle;
            }
        }
    }
   
    /// <summary>
    /// Only the first joystick is considered, however many are connected.
    /// </summary>
    static InputStyle GetBestJoystick() {

        if(ReInput.isReady && ReInput.controllers!=null && ReInput.controllers.joystickCount>0) {
            return GetStyleOfJoyStick(ReInput.controllers.Joysticks[0]);
        }
        return InputStyle.Unknown;
    }

    static InputStyle GetStyleOfJoyStick(Controller activeJoystick) {
        if (activeJoystick != null && activeJoystick.type == ControllerType.Joystick) {

            // Contains is case-sensitive, so device names must use these exact spellings. A name
            // containing "Sony" or "PS3" gives PS4_Control.
            if (activeJoystick.name.Contains("Sony") || activeJoystick.name.Contains("PS3") || activeJoystick.name.Contains("Dualshock")) {
                return InputStyle.PS4_Control;
            }
            if (activeJoystick.name.Contains("XBox")) {
                return InputStyle.XboxOneControlPad;
            }
            return InputStyle.Generic_ControlPad;
        }

        // A null controller or one that is not a joystick gets the platform's default style.
        if (Application.platform == RuntimePlatform.PS4) {
            return InputStyle.PS4_Control;
        } else if (Application.platform == RuntimePlatform.Switch) {
            return InputStyle.Switch_DualJoycon;
        } else if (Application.platform == RuntimePlatform.XboxOne) {
            return InputStyle.XboxOneControlPad;
        } else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            return InputStyle.Touch;
        } else {
            return InputStyle.Keyboard;
        }
    }

    static InputStyle GetSwitchActiveInput() {
        if(ReInput.controllers!=null) {
            for (int i = 0; i < ReInput.controllers.joystickCount; i++) {
                InputStyle inputStyle = GetSwitchActiveInput(ReInput.controllers.Joysticks[i]);
                if (inputStyle != InputStyle.Unknown) return inputStyle;
            }
        }
        return InputStyle.Unknown;
    }
    static InputStyle GetSwitchActiveInput(Controller activeJoystick) {
        return InputStyle.Unknown;
       
    }
}
