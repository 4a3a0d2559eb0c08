// Stand-in for Unity's UnityEngine.GameObject (engine API): components, activation, tags, layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;      // null for a prefab (StandInPlayer.CreatePrefab): in no scene
        bool activeFlag = true;
        Transform transformRef;

        public GameObject(string name) {
            this.name = name;
            Engine.OnGameObjectCreated(this);
            transformRef = (Transform)AddComponentInternal(typeof(Transform), false);
        }

        public Transform transform { get { return transformRef; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, whereas Unity rejects a tag that is not defined in its tag
        /// manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Scene scene { get { return new Scene(sceneData); } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy {
            get {
                // A destroyed object reads as inactive here, whereas in Unity reading this from a
                // destroyed GameObject throws a MissingReferenceException.
                if (destroyed) return false;
                for (var t = transformRef; !ReferenceEquals(t, null); t = t.parentRef)
                    if (!t.gameObjectRef.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value) {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.RefreshHierarchy(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// No [DisallowMultipleComponent] check is made here, so a second copy of such a type is
        /// added where Unity would refuse it.
        /// </summary>
        internal Component AddComponent(Type type) {
            var c = AddComponentInternal(type, true);
            if (!(c is Transform)) Engine.OnComponentAdded(c);
            return c;
        }

        // Required components ([RequireComponent]) come first, as in Unity; a RectTransform takes the
        // place of the plain Transform.
        internal Component AddComponentInternal(Type type, bool withRequired) {
            if (withRequired)
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            if (c is Transform nt && !ReferenceEquals(transformRef, null)) {
                var old = transformRef;
                nt.TakeOver(old);
                components[components.IndexOf(old)] = nt;
                old.destroyed = true;
                transformRef = nt;
                return nt;
            }
            components.Add(c);
            return c;
        }

        internal Component GetComponent(Type type) {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        IEnumerable<Component> InChildren(Type type, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in transformRef.children.ToArray())
                foreach (var c in child.gameObjectRef.InChildren(type, includeInactive)) yield return c;
        }

        IEnumerable<Component> InParents(Type type) {
            for (var t = transformRef; !ReferenceEquals(t, null); t = t.parentRef) {
                if (!t.gameObjectRef.activeInHierarchy) continue;
                foreach (var c in t.gameObjectRef.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public T GetComponentInChildren<T>() { return (T)(object)InChildren(typeof(T), false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)InParents(typeof(T)).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>() { return InParents(typeof(T)).Cast<T>().ToArray(); }

        // ---- find: active objects in loaded scenes ----
        public static GameObject Find(string name) {
            if (name.StartsWith("/")) {
                var parts = name.Substring(1).Split('/');
                foreach (var root in Engine.LiveGameObjects().Where(g => ReferenceEquals(g.transformRef.parentRef, null) && g.name == parts[0])) {
                    var t = parts.Length == 1 ? root.transformRef : root.transformRef.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObjectRef.activeInHierarchy) return t.gameObjectRef;
                }
                return null;
            }
            return Engine.LiveGameObjects().FirstOrDefault(g => g.activeInHierarchy && PathEndsWith(g.transformRef, name.Split('/')));
        }

        static bool PathEndsWith(Transform t, string[] parts) {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentRef)
                if (ReferenceEquals(t, null) || t.name != parts[i]) return false;
            return true;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined just finds nothing here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.LiveGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }
}
