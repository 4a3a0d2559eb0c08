// Stand-in for Unity's UnityEngine.UI.Graphic, Image, RawImage and Text (hold what is set; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        [SerializeField] Color m_Color = Color.white;

        public Color color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        // Nothing is drawn or laid out here, so there is nothing to fade or to mark.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
        public void SetLayoutDirty() { }
    }

    public class Image : Graphic {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic {
        public Texture texture { get; set; }
    }

    public class Text : Graphic {
        [SerializeField] string m_Text = string.Empty;

        // Never null, as in Unity: setting null stores an empty string.
        public string text {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
