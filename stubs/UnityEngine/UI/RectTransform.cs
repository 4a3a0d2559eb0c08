// Stand-in for Unity's UnityEngine.RectTransform: a Transform holding the UI layout values (no layout is computed).
namespace UnityEngine {
    public sealed class RectTransform : Transform {
        RectTransform() { }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
    }
}
