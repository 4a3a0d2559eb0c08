using System;
using UnityEngine;

/// <summary>
/// Base of everything a character can interact with. Interaction zones make it interactive for a
/// controller (BecomeInteractive/EndInteractive); Interact then asks the subclass whether it can be
/// used (InternalIsInteractable) and uses it (DoInteract). When interaction settings with a
/// duration are set, the interaction also plays out over stage time, with isInteracting true
/// until it has finished.
/// </summary>
public abstract class InteractiveObject : MonoBehaviour
{
    /// <summary>
    /// Played through StageTimeController_Interaction on each interaction; left unset, or with an
    /// animationDuration of 0, the interaction takes effect without it.
    /// </summary>
    public StageTimeController_Interaction.StageTimeInteractionSettings interaction;

    public static event Action<InteractiveObject, Character> OnBeganCharacterInteractionAnimation;
    public static event Action<InteractiveObject> OnFinishedCharacterInteractionAnimation;

    public event Action<InteractiveObject, StageTimeObjectController> OnInteractiveStateChanged;
    public event Action<InteractiveObject, StageTimeObjectController> OnInteractedWithObject;
    public event Action<InteractiveObject, StageTimeObjectController> OnCharacterInteractedWithObject;
    public event Action<InteractiveObject, StageTimeObjectController, float, bool> OnCharacterProximityChange;

    /// <summary>
    /// Counts the zones that currently offer this object, so one zone ending leaves it interactive
    /// while another still offers it.
    /// </summary>
    [NonSerialized]
    private int interactiveCount;

    public bool isInteractive
    {
        get { return interactiveCount > 0; }
    }

    public bool isInteracting { get; private set; }

    protected abstract bool InternalIsInteractable(StageTimeObjectController interactingController);

    protected abstract bool DoInteract(StageTimeObjectController interactingController);

    public bool IsInteractable(StageTimeObjectController interactingController)
    {
        return isActiveAndEnabled && InternalIsInteractable(interactingController);
    }

    /// <summary>
    /// False, with nothing done, while an interaction is still playing, when the object cannot be
    /// used by this controller, or when the subclass refuses.
    /// </summary>
    public bool Interact(StageTimeObjectController interactingController)
    {
        if (isInteracting || !IsInteractable(interactingController))
        {
            return false;
        }
        if (!DoInteract(interactingController))
        {
            return false;
        }
        OnInteractedWithObject.CallSafe(this, interactingController);
        if (interactingController != null && interactingController.character != null)
        {
            OnCharacterInteractedWithObject.CallSafe(this, interactingController);
        }
        PlayInteraction(interactingController);
        return true;
    }

    public virtual void BecomeInteractive(StageTimeObjectController interactingController)
    {
        interactiveCount++;
        OnInteractiveStateChanged.CallSafe(this, interactingController);
    }

    public virtual void EndInteractive(StageTimeObjectController interactingController)
    {
        interactiveCount = Mathf.Max(0, interactiveCount - 1);
        OnInteractiveStateChanged.CallSafe(this, interactingController);
    }

    /// <summary>
    /// A zone reports here how strongly a controller is within reach (0 when it has left).
    /// </summary>
    internal void SetCharacterProximity(StageTimeObjectController controller, float weight, bool interactive)
    {
        if (OnCharacterProximityChange != null)
        {
            OnCharacterProximityChange(this, controller, weight, interactive);
        }
    }

    /// <summary>
    /// Whether the object uses itself as soon as the controller reaches it, without a button press.
    /// </summary>
    public virtual bool WillAutoActivateForController(StageTimeObjectController interactingController)
    {
        return false;
    }

    /// <summary>
    /// Where the interacting character should stand; null when it does not matter.
    /// </summary>
    public virtual Transform GetTransformToPosition()
    {
        return null;
    }

    /// <summary>
    /// False, with a zero offset, when the object has no interaction point of its own.
    /// </summary>
    public virtual bool GetLocalInteractionOffset(out Vector3 position)
    {
        position = Vector3.zero;
        return false;
    }

    /// <summary>
    /// The lantern an interaction works with: the one the controller carries, else the garden's
    /// lantern.
    /// </summary>
    protected static Lantern GetLantern(StageTimeObjectController interactingController)
    {
        if (interactingController != null && interactingController.HasLantern())
        {
            return interactingController.GetLanternHolder().lantern;
        }
        if (LanternController.HasInstance())
        {
            return LanternController.instance.lantern;
        }
        return null;
    }

    protected static bool HasLitLantern(StageTimeObjectController interactingController)
    {
        Lantern lantern = GetLantern(interactingController);
        return lantern != null && lantern.IsLit();
    }

    /// <summary>
    /// Pushes the interaction onto the stage time manager; the controller's finish callback ends
    /// it.
    /// </summary>
    private void PlayInteraction(StageTimeObjectController interactingController)
    {
        if (interaction == null || interaction.animationDuration <= 0f || !StageTimeManager.HasInstance())
        {
            return;
        }
        isInteracting = true;
        OnInteractiveStateChanged.CallSafe(this, interactingController);
        OnBeganCharacterInteractionAnimation.CallSafe(this, interactingController != null ? interactingController.character : null);
        StageTimeManager.instance.PushTimeController(new StageTimeController_Interaction(interaction, () =>
        {
            isInteracting = false;
            OnFinishedCharacterInteractionAnimation.CallSafe(this);
            OnInteractiveStateChanged.CallSafe(this, interactingController);
        }));
    }
}
