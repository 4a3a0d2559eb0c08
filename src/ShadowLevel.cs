/// <summary>
/// Shadow options; the options menu casts the dropdown index straight to this, so the levels count
/// from 0 and NotSet is -1.
/// </summary>
public enum ShadowLevel
{
    NotSet = -1,
    Disabled,
    Low,
    Medium,
    High,
    VeryHigh,
}
