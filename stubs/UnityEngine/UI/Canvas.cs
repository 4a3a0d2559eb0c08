// Stand-in for Unity's UnityEngine.Canvas, RenderMode and CanvasGroup (hold what is set; nothing is drawn).
namespace UnityEngine {
    public enum RenderMode {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    public sealed class Canvas : Behaviour {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    // A non-interactable enabled group makes the Selectables below it non-interactable.
    public sealed class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
