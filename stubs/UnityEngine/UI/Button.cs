// Stand-in for Unity's UnityEngine.UI.Button: onClick, run on submit when active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Button : Selectable, ISubmitHandler {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>
        /// Only invokes onClick, while Unity's Button also shows the pressed state for a moment.
        /// </summary>
        public void OnSubmit(BaseEventData eventData) {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }
}
