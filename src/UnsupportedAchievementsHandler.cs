/// <summary>
/// Achievements handler for builds with no achievement service (the demo): unlocks go nowhere.
/// </summary>
public class UnsupportedAchievementsHandler : PlatformAchievementsHandler
{
    public override void Init()
    {
    }

    public override void UnlockAchievement(Achievement achievement)
    {
    }
}
