/// <summary>
/// Base class for handling achievements on specific platforms
/// </summary>
public abstract class PlatformAchievementsHandler
{
    /// <summary>
    /// Initialise the handler
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// Deinitialise the handler
    /// </summary>
    public virtual void Deinit()
    {
    }

    /// <summary>
    /// Called with an enum value that subclasses map to platform IDs.
    /// </summary>
    public abstract void UnlockAchievement(Achievement achievement);

    protected PlatformAchievementsHandler()
    {
    }
}
