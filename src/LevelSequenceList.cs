/*
 * Asset holding the game's run of memories and gardens plus the intro, overworld and outro scenes,
 * published through a static instance by the first Init call. It works out which asset bundles a
 * full or demo build needs and moves between gardens by their position in _gardens or within a
 * memory. It also turns a scene name into the matching load request on GameLoadingScreen. A static
 * flag ensures the globals scene is loaded additively only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

using System;

public class LevelSequenceList : ScriptableObject
{
	/// <summary>
	/// Set by the first Init and null until then, so users of instance need Init to have run.
	/// </summary>
	static LevelSequenceList _instance;

	public DemoBuildData demoBuildData;

	public SceneReference preLoaderScene;
    public SceneReference loadingScene;

    public AssetBundleSceneReference globals;

	public GardenData IntroScene;
	public GardenData OverworldMapScene;
	public GardenData OutroMapFinale;
	public GardenData OutroScene;

	//TestScenes
	public UnityEngine.Object extraScenesFolder;
	[Space()]
	public bool ALL_CONTENT_UNLOCKED;
	public bool buildAllExtraScenes;
	
	[Space()]
	[Infobox("Edit on the overworld map")]
	[SerializeField,ConstInEditor]
	public MemorySequenceData[] memories;

	[SerializeField,ConstInEditor]
	private GardenData[] _gardens;

	/// <summary>
	/// Shared by all instances; either RegisterGlobalScene or the first EnsureHasLoadedGlobals sets
	/// it, and nothing here resets it.
	/// </summary>
	static bool hasLoadedGlobals;
	
	public static LevelSequenceList instance
	{
		get { return _instance; }
	}

	#region INITIALISATION

	/// <summary>
	/// First call wins: a later Init on this or another asset changes nothing, and
	/// demoBuildData.Init runs only on that first call.
	/// </summary>
	public void Init()
	{
		if (_instance == null)
		{
			_instance = this;
			demoBuildData.Init();
		}
	}

	public GardenData[] OtherScenes
	{
		get
		{
			// A new array on each call; OutroMapFinale is not included.
			return new GardenData[] { IntroScene, OutroScene, OverworldMapScene };
		}
	}

	#endregion

	public bool ShouldPlayIntro()
	{
		// The intro plays until the first garden of the first memory is complete; memories and
		// that memory's gardens must not be empty.
		return !memories[0].gardens[0].IsComplete;
	}

	public bool IsInMemoryScene(string sceneName)
	{
		return preLoaderScene.sceneName == sceneName || OverworldMapScene.scene.sceneName == sceneName;
	}
		
	#region Managing Progress

    public static void RegisterGlobalScene()
    {
        hasLoadedGlobals = true;
    }

    /// <summary>
    /// Loads the globals scene additively beside the open scenes, unless it was loaded here before
    /// or registered as loaded.
    /// </summary>
    public static void EnsureHasLoadedGlobals()
    {
        if (!hasLoadedGlobals)
        {
            SceneManager.LoadScene(LevelSequenceList.instance.globals.sceneName, LoadSceneMode.Additive);
            hasLoadedGlobals = true;
        }
    }

    public static void UpdateProgress()
	{
		
	}

	/// <summary>
	/// Gets the list of asset bundles that the sequence has in it. They need to be streamed.
	/// </summary>
	/// <returns>The list of need to stream assets bundles.</returns>
	public List<string> GetAllSequenceAssetBundles(bool DEMOBUILD)
	{
		if (DEMOBUILD)
		{
			return GetAllDemoAssetBundles();
		}

		// A plain list, so a bundle shared by several scenes appears more than once.
		List<string> assetBundles = new List<string>();

		for (int i = 0; i < memories.Length; i++)
		{
			MemorySequenceData memory = memories [i];
			for (int j = 0; j < memory.gardens.Length; j++)
			{
				GardenData garden = memory.gardens [j];
				assetBundles.Add(garden.sceneRef.assetBundleName);
			}
			assetBundles.Add(memory.constellationSceneRef.assetBundleName);
			assetBundles.Add(memory.snapshot.sceneRef.assetBundleName);
		}

		assetBundles.Add(IntroScene.sceneRef.assetBundleName);
		assetBundles.Add(OverworldMapScene.sceneRef.assetBundleName);
		assetBundles.Add(OutroScene.sceneRef.assetBundleName);
        assetBundles.Add(globals.assetBundleName);

		return assetBundles;
	}

    /// <summary>
    /// Null gardens are skipped; each garden yields its scene and, when it has a memory, that
    /// memory's constellation scene.
    /// </summary>
    private IEnumerable<AssetBundleSceneReference> GetBundlesForGardens(params GardenData[] gardens)
    {
        foreach (GardenData garden in gardens)
        {
            if (garden != null)
            {
                yield return garden.sceneRef;
                if (garden.memory != null)
                {
                    yield return garden.memory.constellationSceneRef;
                }
            }
        }
    }

	public List<AssetBundleSceneReference> GetDemoScenesToBeBundled()
	{
		// The set drops repeats, so two demo gardens from one memory add its constellation once;
		// invalid references are removed afterwards.
		HashSet<AssetBundleSceneReference> sceneRefs = new HashSet<AssetBundleSceneReference>();
        sceneRefs.UnionWith(GetBundlesForGardens(DemoBuildData.instance.demoGardens));
		sceneRefs.UnionWith(GetBundlesForGardens(DemoBuildData.instance.finalGardens));
        sceneRefs.UnionWith(GetBundlesForGardens(DemoBuildData.instance.lastGarden));

        sceneRefs.Add(IntroScene.sceneRef);
		sceneRefs.Add(globals);

        sceneRefs.RemoveWhere(x => !x.IsValid());

        return sceneRefs.ToList();
	}

	private List<string> GetAllDemoAssetBundles()
	{
		List<AssetBundleSceneReference> sceneRefs = GetDemoScenesToBeBundled();

		return sceneRefs.Select(x => x.assetBundleName).ToList();
	}

	public void HackCompleteAllLevels()
	{
		// Marks everything up to the finale garden as both completed and discovered for the active
		// player.
		Progression.activePlayerData.gameProgression.HighestLevelCompleted = GardenID.S20G3_Finale_G3;
		Progression.activePlayerData.gameProgression.HighestLevelDiscovered = GardenID.S20G3_Finale_G3;
	}

	#endregion

	public bool IsMemoryNumber(MemorySequenceData memory, int index)
	{
		return (memories.GetClamped(index) == memory);
	}

	public void MarkCurrentSceneFinished()
	{
		GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();

		if (loadedGarden != null)
		{
			loadedGarden.IsComplete = true;
		}
	}

	public int GetGardenIndex(GardenData garden)
	{
		// Matches by reference first; if that fails it matches gardenName and logs a warning, and
		// it returns -1 when neither finds the garden.
		int index = System.Array.IndexOf(_gardens, garden);

		if (index < 0)
		{
			for (int i = 0; i < _gardens.Length; i++)
			{
				if (_gardens [i].gardenName == garden.gardenName)
				{
					Debug.LogWarningFormat(garden, "{0} wasn't in the garden list... but we found it in the list anyway. WTF?!", garden.gardenName);
					return i;
				}
			}
		}

		return index;
	}

	public GardenData GetGardenAtIndex(int index)
	{
		return _gardens.GetClamped(index);
	}

	public GardenData GetPreviousGarden(GardenData garden)
	{
		int index = GetGardenIndex(garden);
		return GetGardenAtIndex(index - 1);
	}

	public GardenData GetNextGarden(GardenData garden)
	{
		int index = GetGardenIndex(garden);
		// For a garden not in the list the index is -1, so this asks GetGardenAtIndex for 0, the
		// first entry.
		return GetGardenAtIndex(index + 1);
	}

	public IEnumerable<GardenData> PlayableGardens()
	{
		foreach (MemorySequenceData memory in memories)
		{
			foreach(GardenData garden in memory.gardens)
			{
				if (garden != null)
				{
					yield return garden;
				}
			}
		}
	}

	MemorySequenceData GetMemoryToMatchSceneName(string name)
	{
		// Only names starting with Memory are compared with memory scenes; any other name returns
		// null at once.
		if (name.StartsWith("Memory"))
		{
			foreach (var memory in memories)
			{
				if (memory.scene.sceneName == name)
				{
					return memory;
				}
			}
		}
		return null;
	}

	public void LoadSceneWithName(string name)
	{
		// Checked in order: playable gardens, intro, outro, overworld map, then a memory scene,
		// which opens its first garden. Any other name goes straight to SceneManager, replacing
		// the open scenes.
		GardenData garden = GetGardenWithName(name);
		if (garden != null)
		{
			GotoGarden(garden);
		}
		else if (IntroScene.scene.sceneName == name)
		{
			GameLoadingScreen.LoadStartScene();
		}
		else if (OutroScene.scene.sceneName == name)
		{
			GameLoadingScreen.LoadOutroScene();
		}
		else if (OverworldMapScene.scene.sceneName == name)
		{
			GameLoadingScreen.LoadIntoOverworld(false);
		}
		else
		{
			MemorySequenceData mem = GetMemoryToMatchSceneName(name);
			if (mem != null && mem.gardens != null && mem.gardens.Length > 0)
			{
				GotoGarden(mem.gardens[0]);
			}
			else
			{
				SceneManager.LoadScene(name);
			}
		}
	}

	public void GotoNextLevel()
	{
		GardenData current = SceneLoaderManager.GetLoadedGarden();

		// A garden must be loaded. Its memory decides what comes next; on null the player returns
		// to the overworld, told whether the finished garden was a snapshot.
		GardenData next = current.memory.GetNextGarden(current);

		if (next != null)
		{
			GotoGarden(next);
		}
		else
		{
            GameLoadingScreen.LoadIntoOverworld(GardenDataUtils.IsSnapshot(current));
		}
	}

	public void GotoGarden(GardenData garden)
	{
		GameLoadingScreen.LoadIntoGarden(garden);
	}

	#region LOOKUP

	GardenData GetGardenWithName(string name)
	{
		// Linear search by scene name; returns null when none matches, as GetSceneReference below
		// does.
		for (int i = 0; i < _gardens.Length; i++)
		{
			if (_gardens[i].scene.sceneName == name)
			{
				return _gardens[i];
			}
		}
		return null;
	}
	public SceneReference GetSceneReference(string name)
	{
		for(int i = 0; i < _gardens.Length; i++)
		{
			if(_gardens[i].scene.sceneName == name)
			{
				return _gardens[i].scene;
			}
		}
		return null;
	}
		
	#endregion
}
