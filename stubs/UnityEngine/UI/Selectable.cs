// Stand-in for Unity's UnityEngine.UI.Selectable (with Navigation and ColorBlock): interactable state,
// selection through the EventSystem, pointer and select handlers that drive the selection state, and
// explicit up/down navigation on a move event.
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
        [SerializeField] Color m_NormalColor;
        [SerializeField] Color m_HighlightedColor;
        [SerializeField] Color m_PressedColor;
        [SerializeField] Color m_DisabledColor;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler {
        protected enum SelectionState {
            Normal,
            Highlighted,
            Pressed,
            Disabled
        }

        [SerializeField] Navigation m_Navigation;
        [SerializeField] ColorBlock m_Colors;
        [SerializeField] bool m_Interactable = true;

        [NonSerialized] bool isPointerDown;
        [NonSerialized] bool hasSelection;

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
                EvaluateAndTransition();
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

        public virtual void Select() {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        SelectionState currentSelectionState {
            get {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (isPointerDown) return SelectionState.Pressed;
                if (hasSelection) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        void EvaluateAndTransition() {
            if (!IsActive()) return;
            DoStateTransition(currentSelectionState, false);
        }

        // Unity tints, swaps sprites or triggers animations here; nothing is drawn, so the base does nothing.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        protected override void OnEnable() {
            base.OnEnable();
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == gameObject) hasSelection = true;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable() {
            isPointerDown = false;
            hasSelection = false;
            DoStateTransition(SelectionState.Normal, true);
            base.OnDisable();
        }

        // A press selects the object (when interactable) and shows the pressed state.
        public virtual void OnPointerDown(PointerEventData eventData) {
            var es = EventSystem.current;
            if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            isPointerDown = false;
            EvaluateAndTransition();
        }

        public virtual void OnPointerExit(PointerEventData eventData) {
            EvaluateAndTransition();
        }

        // Up and down select the explicit neighbour when there is one and it is active; left and right have no
        // neighbours here.
        public virtual void OnMove(AxisEventData eventData) {
            Selectable next = null;
            if (eventData.moveDir == MoveDirection.Up) next = m_Navigation.selectOnUp;
            if (eventData.moveDir == MoveDirection.Down) next = m_Navigation.selectOnDown;
            if (next != null && next.IsActive()) next.Select();
        }

        public virtual void OnSelect(BaseEventData eventData) {
            hasSelection = true;
            EvaluateAndTransition();
        }

        public virtual void OnDeselect(BaseEventData eventData) {
            hasSelection = false;
            EvaluateAndTransition();
        }
    }
}
