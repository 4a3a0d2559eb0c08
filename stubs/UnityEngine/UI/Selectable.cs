// Stand-in for Unity's UnityEngine.UI.Selectable (with Navigation and ColorBlock): interactable state,
// selection through the EventSystem (a press selects), the pointer and select handlers for subclasses to
// override, and explicit up/down navigation on a move event. Nothing is drawn, so no state is shown.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [Serializable]
    public struct Navigation {
        [SerializeField] Selectable m_SelectOnUp;
        [SerializeField] Selectable m_SelectOnDown;

        public Selectable selectOnUp { get { return m_SelectOnUp; } set { m_SelectOnUp = value; } }
        public Selectable selectOnDown { get { return m_SelectOnDown; } set { m_SelectOnDown = value; } }
    }

    [Serializable]
    public struct ColorBlock {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler {
        protected enum SelectionState {
            Normal,
            Pressed
        }

        [SerializeField] Navigation m_Navigation;
        [SerializeField] ColorBlock m_Colors;
        [SerializeField] bool m_Interactable = true;

        protected Selectable() { }

        public Navigation navigation {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public ColorBlock colors {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        // Turning it off while this object is selected clears the EventSystem's selection, as in Unity.
        public bool interactable {
            get { return m_Interactable; }
            set {
                if (m_Interactable == value) return;
                m_Interactable = value;
                var es = EventSystem.current;
                if (!m_Interactable && es != null && es.currentSelectedGameObject == gameObject)
                    es.SetSelectedGameObject(null);
            }
        }

        // Own flag and every enabled CanvasGroup above (a non-interactable group blocks it).
        public virtual bool IsInteractable() {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            return true;
        }

        public void Select() {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        // Unity tints, swaps sprites or triggers animations here; nothing is drawn.
        protected void DoStateTransition(SelectionState state, bool instant) { }

        // A press selects the object when it is interactable.
        public virtual void OnPointerDown(PointerEventData eventData) {
            var es = EventSystem.current;
            if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }

        // Up and down select the explicit neighbour when there is one and it is active; left and right have no
        // neighbours here.
        public virtual void OnMove(AxisEventData eventData) {
            Selectable next = null;
            if (eventData.moveDir == MoveDirection.Up) next = m_Navigation.selectOnUp;
            if (eventData.moveDir == MoveDirection.Down) next = m_Navigation.selectOnDown;
            if (next != null && next.IsActive()) next.Select();
        }

        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }
}
