// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe and WrapMode (engine math).
using System;

namespace UnityEngine {
    /// <summary>
    /// Only three of Unity's members are here, with Once, Clamp and Default missing; Wrap treats
    /// any value other than Loop and PingPong as a clamp.
    /// </summary>
    public enum WrapMode {
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>
    /// Unlike Unity's Keyframe, there are no weights or weighted mode, so every curve here is
    /// evaluated unweighted.
    /// </summary>
    [Serializable]
    public struct Keyframe {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve {
        [SerializeField] Keyframe[] m_Keys;
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) {
            m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public AnimationCurve() : this(new Keyframe[0]) {
        }

        public Keyframe[] keys => (Keyframe[])m_Keys.Clone();

        public int length => m_Keys.Length;

        public Keyframe this[int index] => m_Keys[index];

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public float Evaluate(float time) {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time;
            float span = end - start;
            if (time < start) time = Wrap(time, start, span, preWrapMode);
            else if (time > end) time = Wrap(time, start, span, postWrapMode);
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            return Hermite(m_Keys[i - 1], m_Keys[i], time);
        }

        static float Wrap(float time, float start, float span, WrapMode mode) {
            if (span <= 0f) return start;
            if (mode == WrapMode.Loop) {
                return start + Mathf.Repeat(time - start, span);
            }
            if (mode == WrapMode.PingPong) {
                return start + Mathf.PingPong(time - start, span);
            }
            return time;
        }

        // Cubic Hermite segment between two keys using the first key's out- and the second key's in-tangent;
        // an infinite tangent holds the first key's value (a step).
        static float Hermite(Keyframe k0, Keyframe k1, float time) {
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }
    }
}
