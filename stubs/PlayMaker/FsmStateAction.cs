// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmStateAction: the base of the actions a state runs.
using UnityEngine;

namespace HutongGames.PlayMaker {
    public abstract class FsmStateAction {
        // The state machine whose state holds this action (set when the state is built).
        public Fsm Fsm { get; internal set; }

        // The GameObject that owns the state machine.
        public GameObject Owner { get { return Fsm?.GameObject; } }

        // Set by Finish(); cleared each time the state is entered. A finished action gets no more OnUpdate.
        internal bool Finished { get; set; }

        public void Finish() { Finished = true; }

        // Entered and not yet exited (only these are told OnExit).
        internal bool Entered { get; set; }

        public virtual void Reset() { }

        public virtual void OnEnter() { }

        public virtual void OnUpdate() { }

        public virtual void OnExit() { }

        // An empty string means no error.
        public virtual string ErrorCheck() { return string.Empty; }
    }
}
