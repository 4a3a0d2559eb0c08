using System;
using UnityEngine;

/// <summary>
/// Offers targetObject to one controller at a time. Subclasses decide each frame which controller
/// qualifies; this base tells the object and announces the change through the static events, and
/// uses the object at once when it auto-activates for that controller.
/// </summary>
public abstract class InteractionZoneBase : MonoBehaviour
{
    public InteractiveObject targetObject;

    public static event Action<InteractionZoneBase, StageTimeObjectController> OnBecomeInteractive;
    public static event Action<InteractionZoneBase, StageTimeObjectController> OnEndedInteractive;

    /// <summary>
    /// The controller the object is offered to now, or null.
    /// </summary>
    protected StageTimeObjectController interactingController { get; private set; }

    /// <summary>
    /// Set when the selection was cleared from outside; the zone then stays quiet until no
    /// controller qualifies any more.
    /// </summary>
    [NonSerialized]
    private bool selectionCleared;

    /// <summary>
    /// Drops the current controller without announcing an end, so the one who cleared it (the
    /// interaction GUI moving its focus) gets no call back; the object stops being interactive.
    /// </summary>
    public void ClearSelection()
    {
        if (interactingController != null)
        {
            StageTimeObjectController previous = interactingController;
            interactingController = null;
            selectionCleared = true;
            targetObject.EndInteractive(previous);
            OnInteractiveChanged(previous, false);
        }
    }

    /// <summary>
    /// Called by subclasses with the controller that qualifies now, or null when none does.
    /// </summary>
    protected void SetInteractingController(StageTimeObjectController controller)
    {
        if (controller == null)
        {
            selectionCleared = false;
        }
        if (controller == interactingController || (controller != null && selectionCleared))
        {
            return;
        }
        if (interactingController != null)
        {
            StageTimeObjectController previous = interactingController;
            interactingController = null;
            targetObject.EndInteractive(previous);
            OnEndedInteractive.CallSafe(this, previous);
            OnInteractiveChanged(previous, false);
        }
        if (controller != null)
        {
            interactingController = controller;
            targetObject.BecomeInteractive(controller);
            OnBecomeInteractive.CallSafe(this, controller);
            OnInteractiveChanged(controller, true);
            if (targetObject.WillAutoActivateForController(controller))
            {
                targetObject.Interact(controller);
            }
        }
    }

    protected virtual void OnInteractiveChanged(StageTimeObjectController controller, bool interactive)
    {
    }

    /// <summary>
    /// A zone switched off or destroyed while offering its object withdraws it.
    /// </summary>
    private void OnDisable()
    {
        SetInteractingController(null);
    }
}
