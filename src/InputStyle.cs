/// <summary>
/// The kind of controller the player is using, which picks button prompts and stick sensitivity.
/// Unknown means none has been seen yet.
/// </summary>
public enum InputStyle
{
    Unknown,
    Keyboard,
    Touch,
    Generic_ControlPad,
    XboxOneControlPad,
    PS4_Control,
    Switch_ProController,
    Switch_DualJoycon,
    Switch_HorzJoycon,
}
