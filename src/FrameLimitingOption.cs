/// <summary>
/// Frame-rate cap options; the dropdown index casts to this.
/// </summary>
public enum FrameLimitingOption
{
    NotSet = -1,
    Off,
    FPS30,
    FPS60,
}
