// Stand-in for Unity's UnityEngine.Random (engine math).
using System;

namespace UnityEngine {
    public static class Random {
        static readonly System.Random rng = new System.Random();

        public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

        // Float range includes both ends.
        public static float Range(float min, float max) => min + (max - min) * value;

        // Int range excludes max (returns min when max <= min).
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
