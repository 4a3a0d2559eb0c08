// Stand-in for Unity's UnityEngine.UI.Graphic, Image, RawImage and Text (hold what is set; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        [SerializeField] Color m_Color = Color.white;
        [System.NonSerialized] float m_CrossFadeAlpha = 1f;

        public virtual Color color {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        // Unity fades the renderer's alpha over the duration; with nothing drawn the target alpha is kept.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
            m_CrossFadeAlpha = alpha;
        }

        // No layout is computed here.
        public virtual void SetLayoutDirty() { }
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
        public virtual string text {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
