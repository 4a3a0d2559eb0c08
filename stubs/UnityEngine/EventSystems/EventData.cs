// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData, PointerEventData, AxisEventData and MoveDirection.
namespace UnityEngine.EventSystems {
    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { }

        // Marks the event as handled; nothing here asks whether it was.
        public void Use() { }
    }

    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum MoveDirection {
        Left,
        Up,
        Right,
        Down
    }

    // A UI navigation move, sent to the selected object.
    public class AxisEventData : BaseEventData {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

        public MoveDirection moveDir { get; set; }
    }
}
