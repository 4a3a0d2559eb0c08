/// <summary>
/// Clock slots that controllers write to directly.
/// </summary>
public static class StageTimeControllerPriority
{
    /// <summary>
    /// The glitch clock's slot in StageTimeManager.time.
    /// </summary>
    public const int AltTime = (int)TimeType.AltTime_Glitch;
}
