// Stand-in for the AssetBundleManager sample's AssetBundleLoadOperation (an IEnumerator a coroutine can wait on).
using System.Collections;
using UnityEngine;

namespace AssetBundles {
    public abstract class AssetBundleLoadOperation : IEnumerator {
        public object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return !IsDone();
        }

        public void Reset() {
        }

        // Called once a frame by whoever waits; true while the operation still runs.
        public abstract bool Update();

        public abstract bool IsDone();

        public abstract float GetProgress();
    }

    // Done from the start (bundle loads and the manifest: nothing to read here).
    class AssetBundleLoadDoneOperation : AssetBundleLoadOperation {
        public override bool Update() {
            return false;
        }

        public override bool IsDone() {
            return true;
        }

        public override float GetProgress() {
            return 1f;
        }
    }

    // Follows SceneManager's load of the level's scene.
    class AssetBundleLoadLevelOperation : AssetBundleLoadOperation {
        readonly string levelName;
        readonly AsyncOperation sceneLoad;

        internal AssetBundleLoadLevelOperation(string levelName, AsyncOperation sceneLoad) {
            this.levelName = levelName;
            this.sceneLoad = sceneLoad;
        }

        public override bool Update() {
            return !IsDone();
        }

        public override bool IsDone() {
            return sceneLoad.isDone;
        }

        public override float GetProgress() {
            return sceneLoad.progress;
        }

        public override string ToString() {
            return levelName;
        }
    }
}
