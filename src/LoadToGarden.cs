/*
 * Loads a garden, the overworld map or the start screen after a delay counted from each enable;
 * disabling stops the pending load, and enabling again restarts the full delay. GO loads at once
 * without waiting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadToGarden : MonoBehaviour
{

	public float delay = 0f;

	public enum Scene
	{
		Garden,
		WorldMap,
		StartScreen
	}

	public Scene load;

	/// <summary>
	/// Used only when load is Garden.
	/// </summary>
	[DisabledEnumProperty("load",(int)LoadToGarden.Scene.Garden)]
	public GardenData gardenData;

	Coroutine routine;

	public void GO()
	{
		DoLoad();
	}

	public void Start()
	{
	}

	void OnEnable()
	{
		Debug.LogFormat("{0}<{1}>.OnEnable()", name, GetType());
		routine = StartCoroutine(WaitThenLoad(delay));
	}

	void OnDisable()
	{
		Debug.LogFormat("{0}<{1}>.OnDisable()", name, GetType());
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
	}

	IEnumerator WaitThenLoad(float delay)
	{
		yield return new WaitForSeconds(delay);
		DoLoad();
	}

	void DoLoad()
	{
		switch (load)
		{
			case Scene.Garden:
				GameLoadingScreen.LoadIntoGarden(gardenData);
				break;

			case Scene.WorldMap:
                GameLoadingScreen.LoadIntoOverworld(false);
				break;
            case Scene.StartScreen:
                GameLoadingScreen.LoadStartScene();
                break;
        }
    }
}
