using System;

/// <summary>
/// How a Disabled* attribute treats its field: INVERSE disables it when the condition holds instead
/// of when it fails, HIDE hides it instead of greying it out.
/// </summary>
[Flags]
public enum DisabledFlags
{
    NONE = 0,
    INVERSE = 1 << 0,
    HIDE = 1 << 1,
    INVERSE_AND_HIDE = INVERSE | HIDE,
}
