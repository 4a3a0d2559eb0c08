using System;

/// <summary>
/// An interaction zone that also drives the tutorial prompt: it announces when its object becomes
/// or stops being interactive, and when a controller carrying the lantern comes near or leaves.
/// </summary>
public class InteractionZoneTutorial : InteractionZone
{
    public static event Action<bool> OnBecameInteractive;
    public static event Action<StageTimeObjectController, bool> OnLanternMovedNearby;

    protected override void OnInteractiveChanged(StageTimeObjectController controller, bool interactive)
    {
        OnBecameInteractive.CallSafe(interactive);
    }

    protected override void OnNearbyChanged(StageTimeObjectController controller, bool near)
    {
        if (controller.HasLantern())
        {
            OnLanternMovedNearby.CallSafe(controller, near);
        }
    }
}
