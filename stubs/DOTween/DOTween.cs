// Stand-in for DOTween's DG.Tweening.DOTween and the DOShakePosition shortcut (the shakes the game starts).
using System;
using UnityEngine;

namespace DG.Tweening {
    public static class DOTween {
        // Shakes the value read by `getter` around where it was when the tween starts, writing through `setter`.
        public static Tweener Shake(Func<Vector3> getter, Action<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) {
            return new Tweener(getter, setter, null, duration, strength, vibrato, randomness, fadeOut);
        }
    }

    public static class ShortcutExtensions {
        // Shakes the camera's local position; the camera is back where it started when the shake ends.
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) {
            Transform t = target.transform;
            return new Tweener(() => t.localPosition, v => t.localPosition = v, target, duration, strength, vibrato, randomness, fadeOut);
        }
    }
}
