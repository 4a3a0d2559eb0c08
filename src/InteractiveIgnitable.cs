using System;
using UnityEngine;

/// <summary>
/// Something a lit lantern can set alight; the lantern keeps its light.
/// </summary>
public class InteractiveIgnitable : InteractiveObject
{
    [SerializeField]
    private bool isLit;

    public event Action OnIgniterChanged;

    public bool IsLit()
    {
        return isLit;
    }

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return !isLit && HasLitLantern(interactingController);
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        isLit = true;
        OnIgniterChanged.CallSafe();
        return true;
    }
}
