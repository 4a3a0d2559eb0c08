using System;

/// <summary>
/// Volume channels; a value may name both.
/// </summary>
[Flags]
public enum VolumeType
{
    MUSIC = 1 << 0,
    SFX = 1 << 1,
}
