/// <summary>
/// Quality presets. GraphicsQualityManager indexes its quality names and its default settings by
/// these values, so NotSet comes last, after the real presets.
/// </summary>
public enum GraphicsQuality
{
    Low,
    Medium,
    High,
    PS4Pro,
    PS4Pro4K,
    PS4,
    Switch,
    Switch1080,
    XboxOne,
    XboxOneS,
    XboxOneX,
    NotSet,
}
