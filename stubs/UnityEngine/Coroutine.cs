// Stand-in for Unity's coroutine types (engine API): Coroutine, the yield instructions, AsyncOperation.
using System.Collections;

namespace UnityEngine {
    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;          // what the routine last yielded
        internal float resumeAt;          // for WaitForSeconds (scaled time)
        internal int lastFrame = -1;      // frame of the last step
        internal int lastPhase = -1;      // phase serial of the last step
        internal Coroutine waitingParent; // a coroutine that waits for this one

        internal void Stop() {
            if (done) return;
            done = true;
            Coroutines.all.Remove(this);
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation {
        internal float progressValue;
        internal bool done;
        bool allow = true;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation { get { return allow; } set { allow = value; } }

        internal void Complete() {
            progressValue = 1f;
            done = true;
        }
    }
}
