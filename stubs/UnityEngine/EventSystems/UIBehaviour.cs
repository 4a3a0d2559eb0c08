// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (base of the UI components).
namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        protected UIBehaviour() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        public bool IsActive() { return isActiveAndEnabled; }
    }
}
