// Stand-in for Unity's UnityEngine.Object (engine API): names, instance ids, Unity's null, Instantiate, Destroy, Find.
using System.Linq;

namespace UnityEngine {
    public class Object {
        static int nextInstanceId;
        int id;   // given at first use (a copy made without its constructor still gets its own)
        internal bool destroyed;
        string objectName = "";

        internal int instanceId { get { return id != 0 ? id : (id = ++nextInstanceId); } }

        public string name {
            get { return this is Component c && !ReferenceEquals(c.gameObjectRef, null) ? c.gameObjectRef.name : objectName ?? ""; }
            set { if (this is Component c && !ReferenceEquals(c.gameObjectRef, null)) c.gameObjectRef.name = value; else objectName = value ?? ""; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        public override int GetHashCode() { return instanceId; }

        public override bool Equals(object other) {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate: a copy of a GameObject hierarchy (from the object or one of its components) or of an asset ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, default, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, default, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }

        // ---- Destroy ----
        // At the end of the current frame; until then the object still answers as alive.
        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        public static void DontDestroyOnLoad(Object target) { SceneManagement.SceneManager.MoveToDontDestroy(target); }

        // ---- Find ----
        // Objects in loaded scenes whose GameObject is active in the hierarchy.
        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjects(typeof(T)).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }
    }
}
