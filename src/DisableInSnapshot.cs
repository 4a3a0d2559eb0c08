/*
 * In play mode, deactivates its GameObject when the loaded garden is a snapshot. It checks once on
 * Start and again on each OnLoadedNewGarden event, and it unsubscribes from that static event in
 * OnDestroy.
 */
using UnityEngine;

public class DisableInSnapshot : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	    TestForSnapshot(SceneLoaderManager.GetLoadedGarden());
		GardenConstellation.OnLoadedNewGarden += GardenConstellation_OnLoadedNewGarden;
	}

	void OnDestroy()
	{
		GardenConstellation.OnLoadedNewGarden -= GardenConstellation_OnLoadedNewGarden;
	}

	void GardenConstellation_OnLoadedNewGarden (GardenData garden, GardenConstellation.LoadState loadState)
	{
		TestForSnapshot(garden);
	}

	void TestForSnapshot(GardenData garden)
	{
        // Only deactivates pieces in play mode, not in editor!
        if (GardenDataUtils.IsSnapshot(garden) && Application.isPlaying)
		{
			// Nothing here reactivates the object, so a later non-snapshot garden leaves it
			// hidden.
			gameObject.SetActive(false);
        }
    }
}
