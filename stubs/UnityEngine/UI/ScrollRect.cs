// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds the scroll position and velocity (no content is laid out);
// a new position fires onValueChanged with the normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class ScrollRect : UIBehaviour {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_NormalizedPosition;
        Vector2 m_Velocity;

        protected ScrollRect() { }

        public ScrollRectEvent onValueChanged => m_OnValueChanged;

        public Vector2 velocity {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float horizontalNormalizedPosition {
            get { return m_NormalizedPosition.x; }
            set {
                if (m_NormalizedPosition.x == value) return;
                m_NormalizedPosition.x = value;
                m_OnValueChanged.Invoke(m_NormalizedPosition);
            }
        }
    }
}
