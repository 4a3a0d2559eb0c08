// Stand-in for Unity's UnityEngine.UI.Slider: a value kept within minValue..maxValue (whole numbers if asked)
// that fires onValueChanged when it changes; a left or right move steps it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider() { }

        // Changing a bound or wholeNumbers re-clamps the value (firing onValueChanged if it moves).
        public float minValue {
            get { return m_MinValue; }
            set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); }
        }

        public float maxValue {
            get { return m_MaxValue; }
            set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); }
        }

        public virtual float value {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        // 0 at minValue, 1 at maxValue; 0 when the bounds are equal.
        public float normalizedValue {
            get {
                if (Mathf.Approximately(minValue, maxValue)) return 0f;
                return Mathf.InverseLerp(minValue, maxValue, value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public SliderEvent onValueChanged {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Right adds a step, left takes one away: 1 with whole numbers, else a tenth of the range. Up and down
        // navigate as any selectable.
        public override void OnMove(AxisEventData eventData) {
            bool horizontal = eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right;
            if (!horizontal || !IsActive() || !IsInteractable()) {
                base.OnMove(eventData);
                return;
            }
            float step = m_WholeNumbers ? 1f : (maxValue - minValue) * 0.1f;
            Set(value + (eventData.moveDir == MoveDirection.Right ? step : -step));
        }

        float ClampValue(float input) {
            float v = Mathf.Clamp(input, minValue, maxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            return v;
        }

        void Set(float input) {
            float v = ClampValue(input);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}
