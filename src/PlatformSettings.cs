using System;

/// <summary>
/// Per-state rendering savings that GraphicsQualityManager applies to the untouched Medium preset.
/// </summary>
public static class PlatformSettings
{
    [Flags]
    public enum OptimisationSettings
    {
        NONE = 0,
        NoShadows = 1 << 0,
        NOReflections = 1 << 1,
        ReducedReflections = 1 << 2
    }

    /// <summary>
    /// Inside a garden (and its constellation and snapshot) reflections are reduced; elsewhere
    /// nothing is saved.
    /// </summary>
    public static OptimisationSettings GetOptimisationSettings(GameStateManager.State state)
    {
        switch (state)
        {
            case GameStateManager.State.Garden:
            case GameStateManager.State.Snapshot:
            case GameStateManager.State.Constellation:
                return OptimisationSettings.ReducedReflections;
            default:
                return OptimisationSettings.NONE;
        }
    }
}
