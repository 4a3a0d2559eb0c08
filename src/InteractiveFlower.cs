/// <summary>
/// A flower that holds a light from the start and gives it to an empty lantern.
/// </summary>
public class InteractiveFlower : InteractiveObject
{
    public ElementalContainer elementalArea;

    private void Start()
    {
        if (!elementalArea.HasElemental())
        {
            SingletonScriptableObject<ElementalManager>.instance.SpawnOnFlower(this);
        }
    }

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        Lantern lantern = GetLantern(interactingController);
        return elementalArea.HasElemental() && lantern != null && lantern.CanRecieveElemental();
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        elementalArea.GetElement().TransferToLantern(GetLantern(interactingController));
        return true;
    }
}
