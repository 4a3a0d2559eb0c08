/// <summary>
/// Debug switch for capturing footage: while it is on, loading screens cut instead of fading, so
/// recordings do not hold on black.
/// </summary>
public static class ScreenRecorder
{
    public static bool EnableScreenRecording;
}
