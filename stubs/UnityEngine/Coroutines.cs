// Stand-in for Unity's coroutine scheduler (engine internals).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    internal static class Coroutines {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal static int phase;

        internal enum Kind { Frame, EndOfFrame }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            // A null routine gives null here with no error, whereas Unity's StartCoroutine throws
            // a NullReferenceException for one.
            if (routine == null) return null;
            if (owner.destroyed || ReferenceEquals(owner.gameObjectRef, null) || !owner.gameObjectRef.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            all.Add(co);
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine up to its next yield, and on while what it yields is already satisfied.
        static void Step(Coroutine co) {
            while (!co.done) {
                co.lastFrame = Time.frameCount;
                co.lastPhase = phase;
                co.waitFor = null;
                bool more;
                try {
                    more = co.routine.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                var y = co.routine.Current;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator e) {
                    var child = Start(co.owner, e);
                    if (child == null || child.done) continue;
                    y = child;
                }
                if (y is Coroutine c) {
                    if (c.done) continue;
                    c.waitingParent = co;
                }
                co.waitFor = y;
                return;
            }
        }

        static void Finish(Coroutine co) {
            co.Stop();
            var parent = co.waitingParent;
            if (parent != null && !parent.done && ReferenceEquals(parent.waitFor, co)) Step(parent);
        }

        static bool Ready(Coroutine co, Kind kind) {
            if (co.done || co.lastPhase == phase) return false;
            var y = co.waitFor;
            switch (y) {
                case WaitForEndOfFrame _: return kind == Kind.EndOfFrame;
                case Coroutine _: return false;
            }
            if (kind != Kind.Frame || co.lastFrame == Time.frameCount) return false;
            switch (y) {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Run(Kind kind) {
            phase++;
            foreach (var co in all.ToArray())
                if (Ready(co, kind)) Step(co);
        }

        internal static void StopAll(MonoBehaviour owner) {
            foreach (var co in owner.coroutines.ToArray()) co.Stop();
        }
    }
}
