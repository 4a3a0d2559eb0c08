// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (engine API).
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef?.transform; } }

        /// <summary>
        /// Any tag is compared here as a plain string and nothing is logged, whereas Unity reports
        /// an error for a tag that is not defined in its tag manager.
        /// </summary>
        public bool CompareTag(string tag) { return gameObjectRef.tag == tag; }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { gameObjectRef.GetComponents(results); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return gameObjectRef.GetComponentsInParent<T>(); }
    }

    public class Behaviour : Component {
        internal bool enabledFlag = true;

        // Toggling calls OnEnable/OnDisable (through the engine) when the GameObject is active.
        public bool enabled {
            get { return enabledFlag; }
            set {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (!ReferenceEquals(gameObjectRef, null)) Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && !ReferenceEquals(gameObjectRef, null) && gameObjectRef.activeInHierarchy; } }
    }
}
