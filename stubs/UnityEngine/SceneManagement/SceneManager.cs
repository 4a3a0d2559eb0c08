// Stand-in for Unity's UnityEngine.SceneManagement (engine API): Scene, SceneManager, LoadSceneMode.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData {
        internal string name;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray(); }
    }

    public static class SceneManager {
        // A pending async load or unload, advanced by the frame loop.
        sealed class Pending {
            internal AsyncOperation op;
            internal string name;
            internal LoadSceneMode mode;
            internal SceneData unload;
            internal int frames;
        }

        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<Pending> pending = new List<Pending>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static SceneData active, dontDestroy, building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount { get { return scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(Active()); }

        public static bool SetActiveScene(Scene scene) {
            if (scene.data == null || !scene.data.isLoaded || !scenes.Contains(scene.data)) return false;
            active = scene.data;
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(scenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(scenes.FirstOrDefault(s => s.name == name)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        // As in Unity, the load happens at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode) {
            pending.Add(new Pending { op = new AsyncOperation(), name = sceneName, mode = mode, frames = 99 });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
            // In this stub, a name with no registered builder still gets an operation that goes on
            // to load an empty scene, unlike Unity, which logs an error and returns null for a
            // scene it cannot load.
            var p = new Pending { op = new AsyncOperation(), name = sceneName, mode = mode };
            pending.Add(p);
            return p.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene) {
            if (scene.data == null || !scenes.Contains(scene.data) || pending.Any(p => p.unload == scene.data)) return null;
            if (scenes.Count <= 1) {
                Debug.LogWarning("Unloading the last loaded scene " + scene.name + " is not supported.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new Pending { op = op, unload = scene.data });
            return op;
        }

        // ---- stand-in internals ----
        internal static SceneData Active() {
            if (active == null || !scenes.Contains(active)) active = scenes.FirstOrDefault() ?? AddScene("Untitled");
            return active;
        }

        internal static SceneData SceneForNewObjects() { return building ?? Active(); }

        internal static IEnumerable<SceneData> LoadedScenes() { return dontDestroy == null ? scenes : scenes.Append(dontDestroy); }

        static SceneData AddScene(string name) {
            var s = new SceneData { name = name, isLoaded = true };
            scenes.Add(s);
            return s;
        }

        internal static void MoveToDontDestroy(Object target) {
            var go = target as GameObject ?? (target as Component)?.gameObjectRef;
            if (go == null || go.sceneData == null) return;
            if (!ReferenceEquals(go.transform.parentRef, null)) {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (dontDestroy == null) {
                dontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            }
            if (go.sceneData == dontDestroy) return;
            go.sceneData.roots.Remove(go);
            Engine.SetSceneRecursive(go, dontDestroy);
            dontDestroy.roots.Add(go);
        }

        internal static void Register(string name, Action build) {
            builders[name] = build;
        }

        internal static void Reset() {
            foreach (var s in LoadedScenes().ToList()) Unload(s, false);
            scenes.Clear(); pending.Clear(); builders.Clear();
            active = dontDestroy = building = null;
            sceneLoaded = null; sceneUnloaded = null;
        }

        // Builds a scene now: the builder makes its objects, then they wake as when Unity loads a scene.
        internal static void LoadNow(string name, LoadSceneMode mode) {
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToList()) Unload(s, true);
            var scene = AddScene(name);
            if (mode == LoadSceneMode.Single) active = scene;
            // A name with no registered builder still loads here, as an empty scene that raises
            // sceneLoaded, and in Single mode the old scenes are already gone by this point; Unity
            // instead logs an error and loads nothing for a scene it does not know.
            builders.TryGetValue(name, out var build);
            var outer = building;
            building = scene;
            Engine.BeginDefer();
            try {
                build?.Invoke();
            } catch (Exception e) {
                Debug.LogException(e);
            } finally {
                building = outer;
                Engine.EndDefer();
            }
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        static void Unload(SceneData s, bool notify) {
            foreach (var go in s.roots.ToList()) Engine.DestroyNow(go);
            s.roots.Clear();
            s.isLoaded = false;
            scenes.Remove(s);
            if (active == s) active = null;
            if (notify) sceneUnloaded?.Invoke(new Scene(s));
        }

        // Called once a frame: async loads progress over a few frames; a held load stops at 0.9.
        internal static void Advance() {
            foreach (var p in pending.ToList()) {
                if (p.unload != null) {
                    pending.Remove(p);
                    if (scenes.Contains(p.unload)) Unload(p.unload, true);
                    p.op.Complete();
                    continue;
                }
                p.frames++;
                p.op.progressValue = Mathf.Min(0.9f, p.frames * 0.45f);
                if (p.frames < 2 || !p.op.allowSceneActivation) continue;
                // scenes activate in the order they were asked for
                if (pending.TakeWhile(q => q != p).Any(q => q.unload == null)) continue;
                pending.Remove(p);
                LoadNow(p.name, p.mode);
                p.op.Complete();
            }
        }
    }
}
