using System;

/// <summary>
/// While activated the lantern is snapped onto newHolder; deactivating snaps it back to the holder
/// it was taken from, if it is still on newHolder.
/// </summary>
public class SnapLanternToNewHolder : SimpleActivatedGameObject
{
    public LanternHolder newHolder;

    [NonSerialized]
    private LanternHolder previousHolder;

    private void Awake()
    {
        OnActivated += SnapToNewHolder;
        OnDeactivated += SnapBack;
    }

    /// <summary>
    /// Default lerp settings make the lantern's bones jump straight to the new holder.
    /// </summary>
    private void SnapToNewHolder()
    {
        Lantern lantern = LanternController.instance.lantern;
        if (lantern.lanternHolder != newHolder)
        {
            previousHolder = lantern.lanternHolder;
            Lantern.TransferFromTo(previousHolder, newHolder);
        }
    }

    private void SnapBack()
    {
        Lantern lantern = LanternController.instance.lantern;
        if (previousHolder != null && lantern.lanternHolder == newHolder)
        {
            Lantern.TransferFromTo(newHolder, previousHolder);
        }
        previousHolder = null;
    }
}
