/// <summary>
/// A place where the character carrying the lantern can put it down (Lantern.OnPlacedLantern).
/// </summary>
public class InteractiveLanternSafeHouse : InteractiveObject
{
    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return interactingController != null && interactingController.HasLantern();
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        interactingController.GetLanternHolder().lantern.PlaceLantern(this);
        return true;
    }
}
