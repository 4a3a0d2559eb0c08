// Not Unity's: the host-side control of the Unity stand-in (scenes, resources, the frame loop, input), for player/ and tests.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class StandInPlayer {
        // True until a quit asked for by Application.Quit has ended the loop (Reset makes it true again).
        public static bool IsRunning { get; private set; } = true;

        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

        public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

        // A prefab: a GameObject kept out of every scene; nothing on it wakes or updates. Objects made while
        // build runs belong to it (parent them under the root); Instantiate copies it into the active scene.
        public static GameObject CreatePrefab(string name, Action<GameObject> build) {
            bool was = Engine.assetMode;
            Engine.assetMode = true;
            try {
                var root = new GameObject(name);
                build?.Invoke(root);
                return root;
            } finally {
                Engine.assetMode = was;
            }
        }

        public static void SetPersistentDataPath(string path) { Application.persistentPath = path; }

        // Loads the first scene, then calls the [RuntimeInitializeOnLoadMethod] methods, as the Unity player does.
        public static void Start(string firstScene) {
            SceneManager.LoadNow(firstScene, LoadSceneMode.Single);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Stubs")))
                foreach (var type in LoadableTypes(asm))
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) {
                            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                        }
        }

        static Type[] LoadableTypes(Assembly asm) {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // One frame: time, input, scene loads, Start, FixedUpdate (as often as fixed time allows), Update, coroutines,
        // LateUpdate, end-of-frame coroutines, destroys; a quit asked for ends the loop.
        public static void Step(float deltaTime) {
            if (!IsRunning) return;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            SceneManager.Advance();
            Engine.RunStarts();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.scaledTime) {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try { Engine.FixedUpdate(); } finally { Time.inFixedUpdate = false; }
            }
            Engine.Update();
            Coroutines.Run(Coroutines.Kind.Frame);
            Engine.LateUpdate();
            Coroutines.Run(Coroutines.Kind.EndOfFrame);
            Engine.FlushDestroys();
            if (Application.quitRequested) Quit();
        }

        // Ends the player as Unity does at quit: OnApplicationQuit on the scripts, PlayerPrefs saved.
        public static void Quit() {
            if (!IsRunning) return;
            IsRunning = false;
            Engine.ApplicationQuit();
            PlayerPrefs.SaveIfUsed();
        }

        public static void Run(float seconds, float deltaTime) {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames && IsRunning; i++) Step(deltaTime);
        }

        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
        public static void SetMousePosition(Vector3 position) { Input.SetMouse(position); }

        // Unloads everything and clears the stand-in's own state: for tests.
        public static void Reset() {
            SceneManager.Reset();
            Engine.Reset();
            Resources.assets.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            IsRunning = true;
        }
    }
}
