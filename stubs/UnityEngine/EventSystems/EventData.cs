// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData.
namespace UnityEngine.EventSystems {
    public class BaseEventData {
        bool used;

        public BaseEventData(EventSystem eventSystem) { }

        // Marks the event as handled.
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
