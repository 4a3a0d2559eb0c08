/// <summary>
/// Reflection option; the toggle's option index casts to this (0 = Off, 1 = On).
/// </summary>
public enum ReflectionQuality
{
    NotSet = -1,
    Off,
    On,
}
