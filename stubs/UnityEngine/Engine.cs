// Stand-in for Unity's player internals: object lifecycle (Awake/OnEnable/Start/Update/...), destroys, the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    internal static class Engine {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyAtEndOfFrame = new List<Object>();

        // While deferring (a scene builder runs, or Instantiate copies), Awake/OnEnable wait for the end;
        // objects made meanwhile get OnAfterDeserialize first, as when Unity loads them.
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly HashSet<GameObject> deferredSet = new HashSet<GameObject>(), madeWhileDeferred = new HashSet<GameObject>();
        internal static bool assetMode;   // objects made now are prefab-like assets: in no scene, no messages

        internal static void Reset() {
            behaviours.Clear(); destroyAtEndOfFrame.Clear();
            deferDepth = 0; deferred.Clear(); deferredSet.Clear(); madeWhileDeferred.Clear(); assetMode = false;
            Coroutines.all.Clear();
        }

        // ---- creation ----
        internal static void OnGameObjectCreated(GameObject go) {
            if (assetMode) return;
            go.sceneData = SceneManager.SceneForNewObjects();
            go.sceneData.roots.Add(go);
            if (deferDepth > 0) { Defer(go); madeWhileDeferred.Add(go); }
        }

        static void Defer(GameObject go) { if (deferredSet.Add(go)) deferred.Add(go); }

        internal static void OnComponentAdded(Component c) {
            var go = c.gameObjectRef;
            if (c is MonoBehaviour) Serializer.FillNulls(c);
            if (go.sceneData == null) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (deferDepth > 0) { Defer(go); return; }
            Refresh(c);
        }

        internal static void OnScriptableObjectCreated(ScriptableObject so) {
            Serializer.FillNulls(so);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
        }

        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer() {
            if (--deferDepth > 0) return;
            var list = deferred.ToList();
            var made = list.Where(madeWhileDeferred.Contains).ToList();
            deferred.Clear(); deferredSet.Clear(); madeWhileDeferred.Clear();
            foreach (var go in made)
                foreach (var c in go.components.ToArray()) {
                    if (c is MonoBehaviour) Serializer.FillNulls(c);
                    if (c is ISerializationCallbackReceiver r && !c.destroyed) {
                        try { r.OnAfterDeserialize(); } catch (Exception e) { Debug.LogException(e); }
                    }
                }
            foreach (var go in list)
                if (!go.destroyed && go.sceneData != null)
                    foreach (var c in go.components.ToArray()) Refresh(c);
        }

        // ---- activation ----
        // Brings one component in line with its GameObject's activity and its own enabled flag.
        internal static void Refresh(Component c) {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            var go = mb.gameObjectRef;
            if (go.sceneData == null) return;
            if (deferDepth > 0) { Defer(go); return; }
            bool active = go.activeInHierarchy;
            if (active && !mb.awoken) {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
                if (mb.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool on = active && mb.enabled && mb.awoken;
            if (on && !mb.enabledCalled) {
                mb.enabledCalled = true;
                Messages.Send(mb, "OnEnable");
            } else if (!on && mb.enabledCalled) {
                mb.enabledCalled = false;
                Messages.Send(mb, "OnDisable");
            }
            if (!active) Coroutines.StopAll(mb);
        }

        internal static void RefreshHierarchy(GameObject go) {
            foreach (var g in Hierarchy(go).ToList())
                foreach (var c in g.components.ToArray()) Refresh(c);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go) {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var g in Hierarchy(child.gameObjectRef)) yield return g;
        }

        // ---- scenes ----
        internal static void RemoveRoot(GameObject go) { go.sceneData?.roots.Remove(go); }
        internal static void AddRoot(GameObject go) { if (go.sceneData != null && !go.sceneData.roots.Contains(go)) go.sceneData.roots.Add(go); }
        internal static int RootIndex(GameObject go) { return go.sceneData == null ? 0 : go.sceneData.roots.IndexOf(go); }

        internal static void SetSceneRecursive(GameObject go, SceneData scene) {
            foreach (var g in Hierarchy(go)) {
                if (g.sceneData == null && scene != null)
                    foreach (var mb in g.components.OfType<MonoBehaviour>()) if (!behaviours.Contains(mb)) behaviours.Add(mb);
                g.sceneData = scene;
            }
        }

        internal static IEnumerable<GameObject> LiveGameObjects() {
            foreach (var s in SceneManager.LoadedScenes().ToList())
                foreach (var root in s.roots.ToList())
                    foreach (var g in Hierarchy(root)) if (!g.destroyed) yield return g;
        }

        internal static IEnumerable<Object> FindObjects(Type type) {
            foreach (var go in LiveGameObjects()) {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj) {
            if (!destroyAtEndOfFrame.Contains(obj)) destroyAtEndOfFrame.Add(obj);
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            switch (obj) {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so.destroyed = true;
                    break;
                default: obj.destroyed = true; break;
            }
        }

        static void Disable(MonoBehaviour mb) {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Messages.Send(mb, "OnDisable");
        }

        static void Drop(MonoBehaviour mb) {
            Coroutines.StopAll(mb);
            behaviours.Remove(mb);
        }

        static void DestroyComponent(Component c) {
            if (c is MonoBehaviour mb) {
                Disable(mb);
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
                Drop(mb);
            }
            c.destroyed = true;
            c.gameObjectRef?.components.Remove(c);
        }

        static void DestroyGameObject(GameObject go) {
            var all = Hierarchy(go).ToList();
            foreach (var g in all) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Disable(mb);
            foreach (var g in all) foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) {
                if (mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy");
            }
            foreach (var g in all) {
                foreach (var c in g.components) {
                    if (c is MonoBehaviour mb) Drop(mb);
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            var p = go.transform.parentRef;
            if (!ReferenceEquals(p, null)) { p.children.Remove(go.transform); go.transform.parentRef = null; }
            else RemoveRoot(go);
        }

        internal static void FlushDestroys() {
            var list = destroyAtEndOfFrame.ToList();
            destroyAtEndOfFrame.Clear();
            foreach (var o in list) DestroyNow(o);
        }

        // ---- the frame ----
        static void CallAll(string message, Func<MonoBehaviour, bool> when) {
            // Behaviours are called in the order they joined the list, because this stub reads no
            // script execution order; Unity applies that order first.
            foreach (var mb in behaviours.ToArray()) {
                if (mb.destroyed || !when(mb)) continue;
                var m = Messages.Find(mb.GetType(), message);
                if (m != null) Messages.Invoke(mb, m, null);
            }
        }

        internal static void RunStarts() {
            bool any = true;
            while (any) {
                any = false;
                foreach (var mb in behaviours.ToArray()) {
                    if (mb.destroyed || mb.started || !mb.enabledCalled) continue;
                    mb.started = true;
                    any = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        internal static void FixedUpdate() { CallAll("FixedUpdate", mb => mb.started && mb.enabledCalled); }
        internal static void Update() { CallAll("Update", mb => mb.started && mb.enabledCalled); }
        internal static void LateUpdate() { CallAll("LateUpdate", mb => mb.started && mb.enabledCalled); }
        internal static void ApplicationQuit() { CallAll("OnApplicationQuit", mb => mb.gameObjectRef.activeInHierarchy); }
    }
}
