// Stand-in for Unity's UnityEngine.UI.CanvasScaler, LayoutElement and LayoutRebuilder (values held; no layout).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
        protected CanvasScaler() { }

        public float matchWidthOrHeight { get; set; }
    }

    public class LayoutElement : UIBehaviour {
        protected LayoutElement() { }

        public float preferredHeight { get; set; } = -1f;
    }

    public static class LayoutRebuilder {
        // Nothing is laid out here, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
