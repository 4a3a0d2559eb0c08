using System;
using UnityEngine;

/// <summary>
/// One memory of the level list: its gardens in play order (the snapshot, when it has one, is the
/// last of them), the constellation scene that stays open while they are played, and the shaders to
/// warm before they load.
/// </summary>
public class MemorySequenceData : ScriptableObject
{
    public GardenData[] gardens;
    public GardenData snapshot;
    public AssetBundleSceneReference constellationSceneRef;
    public ShaderVariantCollection shadersToPreloadForSequence;

    /// <summary>
    /// The memory's own scene is its constellation scene.
    /// </summary>
    public AssetBundleSceneReference scene { get { return constellationSceneRef; } }

    public bool IsValid()
    {
        return constellationSceneRef != null && constellationSceneRef.IsValid() && gardens != null && gardens.Length > 0;
    }

    /// <summary>
    /// A memory is discovered as soon as any of its gardens is.
    /// </summary>
    public bool IsDiscovered()
    {
        foreach (GardenData garden in gardens)
        {
            if (garden != null && garden.IsDiscovered)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The garden's place in this memory from 0, or -1 when it is not one of its gardens.
    /// </summary>
    public int GetGardenNumber(GardenData garden)
    {
        return Array.IndexOf(gardens, garden);
    }

    public int GetGardenCount()
    {
        return gardens.Length;
    }

    /// <summary>
    /// The garden after the given one, or null after the last garden or for a garden from elsewhere.
    /// </summary>
    public GardenData GetNextGarden(GardenData garden)
    {
        int number = GetGardenNumber(garden);
        if (number < 0 || number + 1 >= gardens.Length)
        {
            return null;
        }
        return gardens[number + 1];
    }

    public int CountIncompleteLevels()
    {
        int count = 0;
        foreach (GardenData garden in gardens)
        {
            if (garden != null && !garden.IsComplete)
            {
                count++;
            }
        }
        return count;
    }
}
