/// <summary>
/// Extension shortcuts so a TimeType can read its time and delta from StageTimeManager.
/// </summary>
public static class TimeTypeUtils {
    public static float GetTime(this TimeType timeType) {
        return StageTimeManager.GetTime(timeType);
    }

    public static float GetDeltaTime(this TimeType timeType) {
        return StageTimeManager.GetDeltaTime(timeType);
    }
}
