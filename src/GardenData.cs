using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class EditorSerializedMeshListReference : EditorPathReference<VPaintSerializedMeshes> { }
/// <summary>
/// <para> contains the path to the scene as well as the scene's name. The condition for a GardenData to be VALID is that its name</para>
/// <para>matches the scene's name  with the correct prefix. For example, a VALID garden named (GardenData_Backyard_FixIron)</para>
/// <para>must have a scene named (Garden_Backyard_FixIron) and a gardenName (Backyard_FixIron).  This allows for easy scene verification.</para>
/// </summary>
public class GardenData : ScriptableObject
{
    public PauseCameraData pauseCameraData = new PauseCameraData();

    public const string PREFIX = "Garden";

    public AssetBundleSceneReference sceneRef;
    public AssetBundleSceneReference scene { get { return sceneRef; } }

    //--------------------------------------------------------------------------------
    // Platform Settings.
    // CURRENTLY NOT IN USE~!
    //--------------------------------------------------------------------------------

    public PlatformSettings.OptimisationSettings optimisationSettings { get { return PlatformSettings.OptimisationSettings.NONE; } }
    [SerializeField,BitMaskAttribute]
    private PlatformSettings.OptimisationSettings switchSettings;
    [SerializeField,BitMaskAttribute]
    private PlatformSettings.OptimisationSettings mobileSettings;


    //--------------------------------------------------------------------------------
    // Accessors
    //--------------------------------------------------------------------------------
    public override string ToString() {
		// Unity's overloaded == makes a destroyed asset compare equal to null, so this branch
		// keeps logging from reading fields of a dead object.
		if (this == null) {
			return "null";
		} else {
			return gardenName;
		}
    }

    public EditorSerializedMeshListReference serializedMeshes;

    public string gardenName;

    [SerializeField]
    MemorySequenceData _memory;
    public MemorySequenceData memory
    {
        get => _memory;
        set=> _memory = value;
    }

    public int GetGardenIndex()
    {
        return memory != null ? memory.GetGardenNumber(this) : -1;
    }
    public int GetGardenIndexForAnim()
    {
        if (memory != null)
        {
            // The snapshot is always slot 3. Other gardens are right-aligned so the last
            // non-snapshot garden sits at slot 2.
            if (memory.snapshot == this) return 3;
            int gardenCount = memory.gardens.Length;
            if (memory.gardens[memory.gardens.Length-1]== memory.snapshot) gardenCount--;
            int gardenNumber = memory.GetGardenNumber(this);
            // Example: with three gardens and a trailing snapshot, gardenCount is 2, so garden
            // numbers 0 and 1 map to slots 1 and 2.
            return gardenNumber + (3 - gardenCount);
        }
        return -1;
    }

    public const string GameDataFolder = "Assets/_Project/_Common/GameData/";
    public const string MemoriesFolder = GameDataFolder+"Memories/";
    public const string GardenFolder = GameDataFolder+"Gardens/";

    [SerializeField]
    public GardenID gardenId;

    public bool dontAllowExitingIfIncomplete;

    public int CountRemainingLevelsInSequence()
    {
        // Example: garden number 1 of 4 leaves 2 after it. A garden with no memory reports 0.
        return memory != null ? memory.GetGardenCount() - memory.GetGardenNumber(this) - 1 : 0;
    }
    /// <summary> Returns true if the scene reference is valid and both the name of this asset
    /// and gardenName match the scene's name with the expected prefixes. </summary>
    public bool IsValid() {
        const string GardenPrefix = "Garden_";
        const string GardenDataPrefix = "GardenData_";

        // Are the included bits valid?
        if (scene.IsValid()) {
            // Does our name match that of the scene, minus/plus our prefixes
            string correctName = scene.sceneName.Replace( GardenPrefix, GardenDataPrefix );
            // For example, the scene Garden_Backyard_FixIron expects the asset
            // GardenData_Backyard_FixIron and the gardenName Backyard_FixIron.
            string expectedGardenName = scene.sceneName.Replace( GardenPrefix, string.Empty );

            return (name == correctName) && (gardenName == expectedGardenName);
        }
        return false;
    }

    public bool IsComplete {
        get { return Progression.activePlayerData.IsComplete( this ); }
        // Assigning false is ignored, so a completed garden cannot be reset through this property.
        set { if (value) { Progression.activePlayerData.SetComplete( this ); } }
    }

    public bool IsDiscovered
    {
        // Discovery depends on GardenID order, so every level whose ID is at or below the highest
        // discovered ID counts as discovered.
        get { return this.gardenId <= Progression.activePlayerData.gameProgression.HighestLevelDiscovered; }
    }
}
