// Stand-in for Unity's UnityEngine.UI.CanvasScaler, LayoutElement and LayoutRebuilder (values held; no layout).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
        [SerializeField] float m_MatchWidthOrHeight;

        protected CanvasScaler() { }

        public float matchWidthOrHeight {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }
    }

    public class LayoutElement : UIBehaviour {
        [SerializeField] float m_PreferredHeight = -1f;

        protected LayoutElement() { }

        public virtual float preferredHeight {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    public static class LayoutRebuilder {
        // Nothing is laid out here, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
