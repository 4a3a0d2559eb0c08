/// <summary>
/// A panel that switches glitch time: interacting begins it, and interacting again ends it.
/// </summary>
public class InteractiveGlitchPanel : InteractiveObject
{
    public AltTimeManager altTimeManager;

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return altTimeManager != null;
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        if (AltTimeManager.IsActive)
        {
            altTimeManager.ExitGlitchTime();
        }
        else
        {
            altTimeManager.BeginGlitchTime();
        }
        return true;
    }
}
