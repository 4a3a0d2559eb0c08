/*
 * Opens the overworld map, passing false, delay seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class LoadToOverworldMap : MonoBehaviour {

    public float delay = 0f;

	public void Start ()
    {
        StartCoroutine(WaitThenLoad(delay));
	}

    IEnumerator WaitThenLoad(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameLoadingScreen.LoadIntoOverworld(false);
    }
}
