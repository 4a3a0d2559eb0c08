// Stand-in for DOTween's DG.Tweening.Tweener (a running shake, moved by the frame loop).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    // A tween plays as soon as it is made: from the next frame step (Update, or LateUpdate with UpdateType.Late)
    // it offsets the start value along a zig-zag of `vibrato` turns a second, each turn leaving the last one's
    // direction by up to `randomness` degrees, at most `strength` on each axis, fading to nothing when `fadeOut`
    // is set. When the time is up the start value is written back and OnComplete is called. A tween whose target
    // is destroyed stops where it is.
    public class Tweener {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;

        internal UpdateType updateType = UpdateType.Normal;
        Action onStart;
        Action onComplete;
        bool started;
        float elapsed;
        Vector3 startValue;
        Vector3[] offsets;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, UnityEngine.Object target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) {
            this.getter = getter;
            this.setter = setter;
            this.target = target;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            TweenRunner.Add(this);
        }

        // A shake always moves around the value it starts from, so relative or not makes no difference.
        public Tweener SetRelative(bool isRelative = true) {
            return this;
        }

        public Tweener SetUpdate(UpdateType updateType) {
            this.updateType = updateType;
            return this;
        }

        public Tweener OnStart(Action action) {
            onStart = action;
            return this;
        }

        public Tweener OnComplete(Action action) {
            onComplete = action;
            return this;
        }

        // Tweens play on their own; this only keeps the chain.
        public Tweener Play() {
            return this;
        }

        // One frame step; false once the tween is over.
        internal bool Step(float deltaTime) {
            if (!ReferenceEquals(target, null) && !target) {
                return false;
            }
            if (!started) {
                started = true;
                startValue = getter();
                offsets = MakeOffsets();
                if (onStart != null) {
                    onStart();
                }
            }
            elapsed += deltaTime;
            if (elapsed >= duration) {
                setter(startValue);
                if (onComplete != null) {
                    onComplete();
                }
                return false;
            }
            float position = elapsed / duration * offsets.Length;
            int index = Mathf.Min(Mathf.FloorToInt(position), offsets.Length - 1);
            Vector3 from = index == 0 ? Vector3.zero : offsets[index - 1];
            setter(startValue + Vector3.Lerp(from, offsets[index], position - index));
            return true;
        }

        Vector3[] MakeOffsets() {
            int count = Mathf.Max(1, Mathf.RoundToInt(duration * vibrato));
            var result = new Vector3[count];
            Vector3 direction = UnityEngine.Random.insideUnitSphere.normalized;
            for (int i = 0; i < count; i++) {
                if (i > 0) {
                    direction = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.insideUnitSphere) * -direction;
                }
                float amplitude = fadeOut ? 1f - (float)(i + 1) / count : 1f;
                result[i] = Vector3.Scale(direction, strength) * amplitude;
            }
            return result;
        }
    }

    // The hidden object whose Update and LateUpdate move the tweens; made again after the scenes are reset.
    internal class TweenRunner : MonoBehaviour {
        static TweenRunner runner;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween) {
            if (!runner) {
                tweens.Clear();
                var holder = new GameObject("[DOTween]");
                DontDestroyOnLoad(holder);
                runner = holder.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        void Update() {
            StepAll(UpdateType.Normal);
        }

        void LateUpdate() {
            StepAll(UpdateType.Late);
        }

        static void StepAll(UpdateType type) {
            foreach (Tweener tween in tweens.ToArray()) {
                if (tween.updateType == type && !tween.Step(Time.deltaTime)) {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
