/// <summary>
/// Finds which of the level list's gardens and memories are open, or belong to a scene name. A
/// garden is one of the memories' gardens (snapshots included); the intro, map and outro scenes are
/// not gardens. Everything answers null while no level list has been initialised.
/// </summary>
public static class SceneLoaderManager
{
    public static GardenData GetLoadedGarden()
    {
        if (LevelSequenceList.instance == null)
        {
            return null;
        }
        foreach (GardenData garden in LevelSequenceList.instance.PlayableGardens())
        {
            if (garden.scene != null && garden.scene.IsSceneOpen())
            {
                return garden;
            }
        }
        return null;
    }

    /// <summary>
    /// The memory whose constellation scene is open; it stays open while its gardens are swapped.
    /// </summary>
    public static MemorySequenceData GetLoadedMemory()
    {
        if (LevelSequenceList.instance == null)
        {
            return null;
        }
        foreach (MemorySequenceData memory in LevelSequenceList.instance.memories)
        {
            if (memory != null && memory.constellationSceneRef != null && memory.constellationSceneRef.IsSceneOpen())
            {
                return memory;
            }
        }
        return null;
    }

    public static GardenData GetGardenBySceneName(string sceneName)
    {
        if (LevelSequenceList.instance == null)
        {
            return null;
        }
        foreach (GardenData garden in LevelSequenceList.instance.PlayableGardens())
        {
            if (garden.scene != null && garden.scene.sceneName == sceneName)
            {
                return garden;
            }
        }
        return null;
    }

    public static MemorySequenceData GetMemoryBySceneName(string sceneName)
    {
        if (LevelSequenceList.instance == null)
        {
            return null;
        }
        foreach (MemorySequenceData memory in LevelSequenceList.instance.memories)
        {
            if (memory != null && memory.constellationSceneRef != null && memory.constellationSceneRef.sceneName == sceneName)
            {
                return memory;
            }
        }
        return null;
    }
}
