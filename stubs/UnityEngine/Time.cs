// Stand-in for Unity's UnityEngine.Time (engine API): advanced by the frame loop of StandInPlayer.
namespace UnityEngine {
    public static class Time {
        const float MaximumDeltaTime = 1f / 3f;   // a long frame counts as at most this, as in Unity
        internal static float scaledTime, unscaled, delta, unscaledDelta, fixedTimeValue, realtime;
        internal static bool inFixedUpdate;
        internal static int frames;

        public static float time { get { return inFixedUpdate ? fixedTimeValue : scaledTime; } }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : delta; } }
        public static float unscaledTime { get { return unscaled; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float realtimeSinceStartup { get { return realtime; } }
        public static float fixedTime { get { return fixedTimeValue; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return frames; } }

        // One frame of dt seconds; frameCount moves first, before any callback of the frame.
        internal static void Advance(float dt) {
            frames++;
            realtime += dt;
            unscaledDelta = Mathf.Min(dt, MaximumDeltaTime);
            unscaled += unscaledDelta;
            delta = unscaledDelta;
            scaledTime += delta;
        }

        internal static void Reset() {
            scaledTime = unscaled = delta = unscaledDelta = fixedTimeValue = realtime = 0f;
            inFixedUpdate = false;
            frames = 0;
        }
    }
}
