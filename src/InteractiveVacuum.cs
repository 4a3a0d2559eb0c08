/// <summary>
/// Sucks the light out of a lit lantern; the light flies into elementalArea and dies there.
/// </summary>
public class InteractiveVacuum : InteractiveObject
{
    public ElementalContainer elementalArea;

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return HasLitLantern(interactingController) && elementalArea.CanRecieveElemental();
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        GetLantern(interactingController).containerZone.GetElement().TransferToVacuum(this);
        return true;
    }
}
