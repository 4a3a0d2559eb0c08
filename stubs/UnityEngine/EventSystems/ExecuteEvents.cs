// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers on one GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public static class ExecuteEvents {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
        public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, d) => h.OnCancel(d);
        public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove((AxisEventData)d);

        internal static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        internal static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        // Calls the function on every component of the target that implements T and is active and enabled
        // (components that are not Behaviours always count). True when at least one handler was found.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
            if (target == null) return false;
            var handlers = new List<T>();
            foreach (var c in target.GetComponents<Component>()) {
                if (!(c is T h)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                handlers.Add(h);
            }
            foreach (var h in handlers) {
                try {
                    functor(h, eventData);
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }
    }
}
