// Stand-in for Unity's UnityEngine.UI.Slider: a value kept within 0..1 (Unity's default range; no caller sets
// another) that fires onValueChanged when it changes; a left or right move steps it by a tenth.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider() { }

        // The range is 0..1, so the normalized value is the value itself.
        public float normalizedValue {
            get { return m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged => m_OnValueChanged;

        // Right adds a tenth of the range, left takes one away. Up and down navigate as any selectable.
        public override void OnMove(AxisEventData eventData) {
            bool horizontal = eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right;
            if (!horizontal || !IsActive() || !IsInteractable()) {
                base.OnMove(eventData);
                return;
            }
            Set(m_Value + (eventData.moveDir == MoveDirection.Right ? 0.1f : -0.1f));
        }

        void Set(float input) {
            float v = Mathf.Clamp01(input);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}
