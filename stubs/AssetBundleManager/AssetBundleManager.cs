// Stand-in for the AssetBundleManager sample (namespace AssetBundles), as the game's studio version is called.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles {
    // No bundle files exist here: as in the sample's simulation mode, a bundle is only a name that is marked
    // loaded at once, and a level "in" a bundle is the scene of that name, loaded through SceneManager.
    // Level loads in progress are tracked for the progress estimate and the debug lines.
    public class AssetBundleManager {
        // While false (during a level change), UnloadAssetBundle leaves bundles loaded.
        public static bool m_AllowBundleUnloads = true;

        static readonly Dictionary<string, LoadedAssetBundle> loaded = new Dictionary<string, LoadedAssetBundle>();
        static readonly List<AssetBundleLoadOperation> inProgress = new List<AssetBundleLoadOperation>();

        public static string BaseDownloadingURL { get; private set; }

        public static void SetSourceAssetBundleDirectory(string relativePath) {
            BaseDownloadingURL = relativePath;
        }

        // There is no manifest to read: the operation is done at once.
        public static AssetBundleLoadOperation Initialize() {
            return new AssetBundleLoadDoneOperation();
        }

        public static AssetBundleLoadOperation LoadAssetBundleAsync(string assetBundleName) {
            if (!loaded.ContainsKey(assetBundleName)) {
                loaded.Add(assetBundleName, new LoadedAssetBundle());
            }
            return new AssetBundleLoadDoneOperation();
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error) {
            error = null;
            return loaded.GetValueOrDefault(assetBundleName);
        }

        public static void UnloadAssetBundle(string assetBundleName, bool unloadDependencies) {
            if (m_AllowBundleUnloads) {
                loaded.Remove(assetBundleName);
            }
        }

        // Loads the bundle (by name) and then the scene `levelName`, single or additive.
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive) {
            LoadAssetBundleAsync(assetBundleName);
            AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            var operation = new AssetBundleLoadLevelOperation(levelName, sceneLoad);
            inProgress.Add(operation);
            return operation;
        }

        public static int GetInProgressOperations() {
            inProgress.RemoveAll(op => op.IsDone());
            return inProgress.Count;
        }

        // The mean progress of the loads still running; 1 when none is.
        public static float EstimateFullProgress() {
            GetInProgressOperations();
            if (inProgress.Count == 0) {
                return 1f;
            }
            float sum = 0f;
            foreach (AssetBundleLoadOperation op in inProgress) {
                sum += op.GetProgress();
            }
            return sum / inProgress.Count;
        }

        // One line per load still running: its name and progress.
        public static List<string> GetDebugProgressStrings() {
            GetInProgressOperations();
            var lines = new List<string>();
            foreach (AssetBundleLoadOperation op in inProgress) {
                lines.Add(op.ToString() + ": " + Mathf.RoundToInt(op.GetProgress() * 100f) + "%");
            }
            return lines;
        }
    }

    // A bundle marked loaded.
    public class LoadedAssetBundle {
        internal LoadedAssetBundle() {
        }
    }
}
