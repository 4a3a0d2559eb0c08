using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beacon at the end of a garden. Lighting it with the lantern's light (or by the debug end
/// level) raises OnBeaconLit and OnEndBeaconSequenceStarted and then ends the level, which starts
/// the constellation sequence (EndLevelFromAnimation.DoEndLevel).
/// </summary>
public class EndBeacon : InteractiveObject
{
    public Animator animator;

    /// <summary>
    /// The top of the beacon, where the constellation sits for this garden.
    /// </summary>
    public Transform topTransform;

    /// <summary>
    /// Where the lantern's light flies to when it is given to the beacon.
    /// </summary>
    public Transform aborbsLightHere;

    public static event Action<EndBeacon> OnBeaconLit;
    public static event Action OnEndBeaconSequenceStarted;

    private static readonly List<EndBeacon> activeBeacons = new List<EndBeacon>();

    [NonSerialized]
    private bool isLit;

    /// <summary>
    /// The most recently enabled beacon, which is the loaded garden's while gardens are swapped;
    /// null when none is enabled.
    /// </summary>
    public static EndBeacon GetActiveBeacon()
    {
        return activeBeacons.Count > 0 ? activeBeacons[activeBeacons.Count - 1] : null;
    }

    public bool IsLit()
    {
        return isLit;
    }

    /// <summary>
    /// Lights the beacon without the lantern (debug end level); a lit beacon has already ended the
    /// level.
    /// </summary>
    public void HackEditorEndLevel()
    {
        if (!isLit)
        {
            LightBeacon();
        }
    }

    private void OnEnable()
    {
        activeBeacons.Add(this);
    }

    private void OnDisable()
    {
        activeBeacons.Remove(this);
    }

    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return !isLit && HasLitLantern(interactingController);
    }

    /// <summary>
    /// The light leaves the lantern and flies into the beacon.
    /// </summary>
    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        GetLantern(interactingController).containerZone.GetElement().TransferToBeacon(this);
        LightBeacon();
        return true;
    }

    private void LightBeacon()
    {
        isLit = true;
        OnBeaconLit.CallSafe(this);
        OnEndBeaconSequenceStarted.CallSafe();
        EndLevelFromAnimation.DoEndLevel();
    }
}
