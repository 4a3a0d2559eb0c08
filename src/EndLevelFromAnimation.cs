using System;
using UnityEngine;

/// <summary>
/// Ends the current level: announces it, then starts the constellation sequence, which marks the
/// garden finished and swaps in the next one of its memory. The memory's last garden is marked
/// finished and left for the next level (the map), as resolving a snapshot does. Reached from the
/// end beacon's sequence and from the debug end level when a garden has no beacon.
/// </summary>
public class EndLevelFromAnimation : MonoBehaviour
{
    public static event Action OnTriggeredEndLevel;

    public static void DoEndLevel()
    {
        OnTriggeredEndLevel.CallSafe();
        GardenData garden = SceneLoaderManager.GetLoadedGarden();
        if (garden != null && garden.memory.GetNextGarden(garden) == null)
        {
            LevelSequenceList.instance.MarkCurrentSceneFinished();
            LevelSequenceList.instance.GotoNextLevel();
        }
        else if (GardenConstellation.HasInstance())
        {
            GardenConstellation.instance.TriggerConstellationSequence();
        }
    }
}
