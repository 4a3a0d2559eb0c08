using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One memory's island on the overworld map: its gardens in play order, the memory before it, the
/// spline zone the boat stops at and the map time it arrives there.
/// </summary>
public class MemoryCluster : MonoBehaviour
{
    public List<GardenReferenceObject> gardens;
    public MemoryCluster previousMemory;
    public SplineObject splineZone;
    public float arrivalTime;

    public bool HasGardens()
    {
        return gardens != null && gardens.Count > 0;
    }

    /// <summary>
    /// The first memory is always open; every other one opens when the memory before it is done.
    /// </summary>
    public bool IsUnlocked()
    {
        return previousMemory == null || previousMemory.IsCompleted();
    }

    /// <summary>
    /// True when no garden of the memory is left incomplete.
    /// </summary>
    public bool IsCompleted()
    {
        if (gardens != null)
        {
            foreach (GardenReferenceObject garden in gardens)
            {
                if (!garden.IsComplete())
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The finale is the last memory along the map.
    /// </summary>
    public bool IsFinalMemory()
    {
        if (!GameLevelsManager.HasInstance())
        {
            return false;
        }
        List<MemoryCluster> groups = GameLevelsManager.instance.memoryGroups;
        return groups.Count > 0 && groups[groups.Count - 1] == this;
    }

    public GardenReferenceObject LastGardenNotSnapshot()
    {
        for (int i = gardens.Count - 1; i >= 0; i--)
        {
            if (!gardens[i].IsSnapshot())
            {
                return gardens[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Share of the memory's gardens that are complete, from 0 to 1; the snapshot counts only when
    /// asked for. A memory with nothing to count gives 0.
    /// </summary>
    public float GetCompletionPercent(bool includeSnapshot)
    {
        int counted = 0;
        int completed = 0;
        foreach (GardenReferenceObject garden in gardens)
        {
            if (includeSnapshot || !garden.IsSnapshot())
            {
                counted++;
                if (garden.IsComplete())
                {
                    completed++;
                }
            }
        }
        return counted > 0 ? (float)completed / counted : 0f;
    }
}
