// Stand-in for Unity's UnityEngine.UI.Dropdown: a list of text options and the chosen index, which fires
// onValueChanged when it changes; the caption Text shows the chosen option.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Dropdown : Selectable {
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
