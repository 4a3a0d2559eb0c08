using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The selectable of an interactive object on the overworld map: selecting it reports to the
/// object, and submitting it interacts with the InteractiveObject on the same GameObject. While
/// interaction is blocked (the map is moving or a garden is being entered) none of them can be used.
/// </summary>
public class SelectableInteractiveObject : Selectable, ISubmitHandler
{
    static bool interactionBlocked;

    public event Action<SelectableInteractiveObject> OnSelected;
    public event Action<SelectableInteractiveObject> OnDeselected;

    public static void BlockInteraction()
    {
        interactionBlocked = true;
    }

    public static void UnblockInteraction()
    {
        interactionBlocked = false;
    }

    public override bool IsInteractable()
    {
        return !interactionBlocked && base.IsInteractable();
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        OnSelected.CallSafe(this);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        OnDeselected.CallSafe(this);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (IsInteractable())
        {
            InteractiveObject target = GetComponent<InteractiveObject>();
            if (target != null)
            {
                target.Interact(null);
            }
        }
    }

    /// <summary>
    /// Drops the selection if this object holds it.
    /// </summary>
    public void BreakSelection()
    {
        if (SelectionHelper.IsSelected(this))
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
