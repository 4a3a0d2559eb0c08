/*
 * Loads a scene either directly or through an asset bundle managed by AssetBundleManager, keyed by
 * the serialized bundle name. LoadSceneBundleAsync chooses the path: with no bundle name it uses
 * the base scene load, and otherwise it drives the manager's level-load operation itself.
 * LoadAssetBundle and UnloadBundle pass the same bundle name to the manager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

[Serializable]
public class AssetBundleSceneReference : SceneReference 
{
	[SerializeField]
	private string _assetBundleName;

	public LoadedAssetBundle loadedBundle 
	{
		get 
		{
			string variant;
			// The variant reported by the manager is discarded, so callers only get the bundle,
			// which may be whatever the manager returns for a bundle that is not loaded.
			return AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out variant);
		}
	}

    public override string ToString()
    {
        return _assetBundleName;
    }

	public string assetBundleName
	{
		get { return _assetBundleName;}
	}


	public override AsyncOperation LoadAsync(LoadSceneMode mode)
	{
        return base.LoadAsync(mode);
    }


	public bool HasAssetBundle()
	{
		return !string.IsNullOrEmpty(assetBundleName);
	}

	public IEnumerator LoadSceneBundleAsync(bool additive)
	{
		if (string.IsNullOrEmpty(assetBundleName))
		{
			var op = LoadAsync(additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
			while (!op.isDone)
			{
				yield return null;
			}
		}
		else
		{
			var loadOp = AssetBundleManager.LoadLevelAsync(assetBundleName, sceneName, additive);
			while (!loadOp.IsDone())
			{
				// The manager's operation only advances when Update is called, so this coroutine
				// must keep calling it each frame until IsDone reports true.
				loadOp.Update();
				yield return null;
			}
		}

		Debug.LogFormat("Loaded {0}", sceneName);
	}

	public IEnumerator LoadAssetBundle()
	{
		return AssetBundles.AssetBundleManager.LoadAssetBundleAsync(assetBundleName);
	}

	public void UnloadBundle(bool unloadDependencies = false)
	{
		AssetBundles.AssetBundleManager.UnloadAssetBundle(assetBundleName, unloadDependencies);
	}
}
