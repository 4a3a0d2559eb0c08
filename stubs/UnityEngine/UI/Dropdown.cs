// Stand-in for Unity's UnityEngine.UI.Dropdown: a list of text options and the chosen index, which fires
// onValueChanged when it changes; the caption Text shows the chosen option. Submit opens the list, a move
// steps the highlighted option while it is open, submit chooses it and cancel closes the list unchanged.
// No list is drawn: the open list is a flag and the highlighted index.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Dropdown : Selectable, ISubmitHandler, ICancelHandler {
        [Serializable]
        public class OptionData {
            [SerializeField] string m_Text;

            public OptionData(string text) { m_Text = text; }

            public string text => m_Text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] bool open;
        [NonSerialized] int highlighted;

        protected Dropdown() { }

        public Text captionText {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public List<OptionData> options => m_Options;
        public DropdownEvent onValueChanged => m_OnValueChanged;

        // Kept within the option indices; a new value updates the caption and fires onValueChanged.
        // With no options, or the same value, nothing happens.
        public int value {
            get { return m_Value; }
            set {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        // Closed: opens the list with the chosen option highlighted, when interactable. Open: chooses the
        // highlighted option and closes.
        public virtual void OnSubmit(BaseEventData eventData) {
            if (open) {
                open = false;
                value = highlighted;
            } else if (IsActive() && IsInteractable()) {
                open = true;
                highlighted = m_Value;
            }
        }

        public virtual void OnCancel(BaseEventData eventData) { open = false; }

        // Selecting something else closes the list, as a click outside it does in Unity.
        public override void OnDeselect(BaseEventData eventData) { open = false; }

        // While open, up and left step to the previous option, down and right to the next, kept within the
        // options, and the selection stays here (Unity's list items are linked so); closed, it navigates.
        public override void OnMove(AxisEventData eventData) {
            if (!open) {
                base.OnMove(eventData);
                return;
            }
            bool back = eventData.moveDir == MoveDirection.Up || eventData.moveDir == MoveDirection.Left;
            highlighted = Mathf.Clamp(highlighted + (back ? -1 : 1), 0, Mathf.Max(0, m_Options.Count - 1));
        }

        public void RefreshShownValue() {
            if (m_CaptionText == null) return;
            m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
        }

        public void AddOptions(List<string> options) {
            foreach (var o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }

        // Removes every option and resets the value to 0 without firing onValueChanged.
        public void ClearOptions() {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
