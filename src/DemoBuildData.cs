/*
 * A ScriptableObject asset that holds demo release settings and is reached through a lazily cached
 * static instance. The cache is filled either by Init on an object loaded in advance or, on first
 * access, from LevelSequenceList's reference. GetNextGarden walks demoGardens to find the entry
 * that follows a given garden.
 */
using UnityEngine;

/// Holds the settings needed to do a release build for the demo.
public class DemoBuildData : ScriptableObject
{
    public bool ChinaMOCBuild;

    public SceneReference demoLoadingScreen;

    public GardenData lastGarden;

    [DisabledProperty("doThankyouAfterLastGarden", DisabledFlags.NONE)]
    public AssetBundleSceneReference thankyouScene;

    public GardenData[] demoGardens;
    public GardenData[] finalGardens;
    public bool doThankyouAfterLastGarden = true;
    public bool DoResetCountdown = true;

    private static DemoBuildData _instance;
    
    public static bool IsDemoBuild {
        get {
            // Returns false whatever the asset holds, so every caller takes its non-demo branch.
            return false;
        }
    }

    // The DemoBuildData object
    public static DemoBuildData instance
    {
        get {
            if (_instance == null)
            {
                _instance = LevelSequenceList.instance.demoBuildData;
            }
            return _instance;
        }
    }
    
    // for when the object is loaded in advance
    public void Init()
    {
        // Only an empty slot is claimed, so the first object registered keeps the slot.
        if (_instance == null)
        {
            _instance = this;
        }
    }
    
	public static bool IsChinaBuild => instance.ChinaMOCBuild;

    public GardenData GetNextGarden(GardenData prevGarden)
    {
        // The loop stops one short of the end so that i + 1 stays in range. For gardens A, B, C,
        // passing B returns C, while passing C, or a garden not in the list, returns null.
        for (int i = 0;i < demoGardens.Length - 1;i++)
        {
            if (demoGardens[i] == prevGarden) {
                return demoGardens[i + 1];
            }
        }
        return null;
    }
}
