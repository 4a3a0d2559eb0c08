/// <summary>
/// VSync options, in QualitySettings.vSyncCount order; the dropdown index casts to this.
/// </summary>
public enum VSync
{
    NotSet = -1,
    DontSync,
    EveryVBlank,
    EverySecondVBlank,
}
