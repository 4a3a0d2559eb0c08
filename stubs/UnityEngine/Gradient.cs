// Stand-in for Unity's UnityEngine.Gradient, GradientColorKey, GradientAlphaKey and GradientMode (engine math).
using System;

namespace UnityEngine {
    public enum GradientMode {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        [SerializeField] GradientMode m_Mode;

        public GradientMode mode { get { return m_Mode; } set { m_Mode = value; } }

        /// <summary>
        /// Unlike Unity, where colorKeys and alphaKeys can also be assigned, both are read-only
        /// here, so keys change only through SetKeys.
        /// </summary>
        public GradientColorKey[] colorKeys => (GradientColorKey[])m_ColorKeys.Clone();
        public GradientAlphaKey[] alphaKeys => (GradientAlphaKey[])m_AlphaKeys.Clone();

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
            m_ColorKeys = colorKeys == null ? new GradientColorKey[0] : (GradientColorKey[])colorKeys.Clone();
            m_AlphaKeys = alphaKeys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time));
            Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time));
        }

        public Color Evaluate(float time) {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0) {
                int i = Upper(n, k => m_ColorKeys[k].time, time);
                if (i == 0) c = m_ColorKeys[0].color;
                else if (i == n) c = m_ColorKeys[n - 1].color;
                else if (mode == GradientMode.Fixed) c = m_ColorKeys[i].color;
                else {
                    GradientColorKey a = m_ColorKeys[i - 1], b = m_ColorKeys[i];
                    c = Color.LerpUnclamped(a.color, b.color, Fraction(a.time, b.time, time));
                }
            }
            float alpha = 1f;
            int m = m_AlphaKeys.Length;
            if (m > 0) {
                int i = Upper(m, k => m_AlphaKeys[k].time, time);
                if (i == 0) alpha = m_AlphaKeys[0].alpha;
                else if (i == m) alpha = m_AlphaKeys[m - 1].alpha;
                else if (mode == GradientMode.Fixed) alpha = m_AlphaKeys[i].alpha;
                else {
                    GradientAlphaKey a = m_AlphaKeys[i - 1], b = m_AlphaKeys[i];
                    alpha = Mathf.LerpUnclamped(a.alpha, b.alpha, Fraction(a.time, b.time, time));
                }
            }
            c.a = alpha;
            return c;
        }

        // Index of the first key whose time is not below 'time' (n when all are below).
        static int Upper(int n, Func<int, float> keyTime, float time) {
            int i = 0;
            while (i < n && keyTime(i) < time) i++;
            return i;
        }

        static float Fraction(float t0, float t1, float t) => t1 > t0 ? (t - t0) / (t1 - t0) : 1f;
    }
}
