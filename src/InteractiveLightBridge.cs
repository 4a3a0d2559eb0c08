using UnityEngine;

/// <summary>
/// A bridge that takes the lantern's light once; the light flies to aborbsLightHere. With
/// highlightBothCharacters the interaction outline also takes in Frendt and the lantern.
/// </summary>
public class InteractiveLightBridge : InteractiveObject
{
    public Transform aborbsLightHere;

    public bool highlightBothCharacters;

    [SerializeField]
    private bool isLit;

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return !isLit && HasLitLantern(interactingController);
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        GetLantern(interactingController).containerZone.GetElement().TransferToLightBridge(this);
        isLit = true;
        return true;
    }
}
