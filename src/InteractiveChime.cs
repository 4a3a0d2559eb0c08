/// <summary>
/// A chime that can always be struck; what striking does is driven by its interaction events.
/// </summary>
public class InteractiveChime : InteractiveObject
{
    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return true;
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        return true;
    }
}
