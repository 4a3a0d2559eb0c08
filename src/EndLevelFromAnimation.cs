using System;
using UnityEngine;

/// <summary>
/// Ends the current level: announces it and starts the constellation sequence, which marks the
/// garden finished and swaps in the next one. Reached from the end beacon's sequence and from the
/// debug end level when a garden has no beacon.
/// </summary>
public class EndLevelFromAnimation : MonoBehaviour {
    public static event Action OnTriggeredEndLevel;

    public static void DoEndLevel() {
        OnTriggeredEndLevel.CallSafe();
        if (GardenConstellation.HasInstance()) {
            GardenConstellation.instance.TriggerConstellationSequence();
        }
    }
}
