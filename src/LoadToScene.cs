/*
 * Loads the given asset bundle scene through GameLoadingScreen delay seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class LoadToScene : MonoBehaviour
{
    public float delay = 0f;
    public AssetBundleSceneReference scene;

    public void Start()
    {
        StartCoroutine(WaitThenLoad(delay));
    }

    IEnumerator WaitThenLoad(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameLoadingScreen.LoadIntoScene(scene);
    }
}
