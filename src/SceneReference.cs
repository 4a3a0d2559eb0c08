using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A scene named by its scene name, as the build knows it. Base of AssetBundleSceneReference, which
/// adds the bundle the scene may live in.
/// </summary>
[Serializable]
public class SceneReference
{
    public string sceneName;

    public override string ToString()
    {
        return sceneName;
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(sceneName);
    }

    /// <summary>
    /// True once the scene is loaded; a scene still loading in the background does not count.
    /// </summary>
    public bool IsSceneOpen()
    {
        return IsValid() && SceneManager.GetSceneByName(sceneName).isLoaded;
    }

    /// <summary>
    /// Loads the scene beside the ones already open, as the loading screen does for every scene of
    /// a group.
    /// </summary>
    public AsyncOperation LoadAsync()
    {
        return LoadAsync(LoadSceneMode.Additive);
    }

    public virtual AsyncOperation LoadAsync(LoadSceneMode mode)
    {
        return SceneManager.LoadSceneAsync(sceneName, mode);
    }

    public static Scene[] GetOpenScenes()
    {
        Scene[] scenes = new Scene[SceneManager.sceneCount];
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i] = SceneManager.GetSceneAt(i);
        }
        return scenes;
    }
}
