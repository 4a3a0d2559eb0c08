// Stand-in for PlayMaker's HutongGames.PlayMaker.Fsm: a state machine of named states. Entering a state calls
// OnEnter on its actions in order (an event that moves the FSM on stops the rest); each Update calls OnUpdate on
// the ones not finished; leaving calls OnExit on the ones entered. An event follows the active state's transition
// for it, else a global transition. When every action of the active state has finished, the state sends "FINISHED".
//
// The graph is designer data, built by the host: AddState(name, actions...), AddTransition(from, event, to),
// AddGlobalTransition(event, to), StartState (the first state added unless set). PlayMakerFSM starts it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker {
    public class Fsm {
        const string FinishedEvent = "FINISHED";

        readonly List<FsmState> states = new List<FsmState>();
        readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
        bool running;
        bool exiting;
        int entries;   // counts state entries, so a loop over actions can tell that an event moved the FSM on
        FsmState activeState;

        // The GameObject that owns this state machine.
        public GameObject GameObject { get; internal set; }

        public string StartState { get; set; }

        public string ActiveStateName { get { return activeState?.Name; } }

        public FsmState PreviousActiveState { get; private set; }

        // ---- building the graph (host side) ----
        public void AddState(string name, params FsmStateAction[] actions) {
            foreach (var a in actions) a.Fsm = this;
            states.Add(new FsmState(name, actions));
            if (StartState == null) StartState = name;
        }

        public void AddTransition(string fromState, string eventName, string toState) {
            GetState(fromState).transitions[eventName] = toState;
        }

        public void AddGlobalTransition(string eventName, string toState) {
            globalTransitions[eventName] = toState;
        }

        FsmState GetState(string name) {
            return states.Find(s => s.Name == name);
        }

        // ---- running ----
        // Enters the start state (from scratch if it was running).
        internal void Start() {
            Stop();
            running = true;
            PreviousActiveState = null;
            var start = GetState(StartState);
            if (start != null) EnterState(start);
        }

        // Leaves the active state (OnExit) and stops; events are ignored until the next Start.
        internal void Stop() {
            if (!running) return;
            if (activeState != null) ExitActiveState();
            activeState = null;
            running = false;
        }

        internal void Update() {
            if (!running || activeState == null) return;
            int entry = entries;
            foreach (var a in activeState.Actions) {
                if (a.Finished) continue;
                Call(a.OnUpdate);
                if (entry != entries || !running) return;
            }
            CheckFinished();
        }

        public void Event(FsmEvent fsmEvent) {
            if (fsmEvent == null) return;
            Event(fsmEvent.Name);
        }

        // Ignored when not running, while the active state is being left, or with no transition for it.
        public void Event(string eventName) {
            if (!running || exiting || activeState == null || string.IsNullOrEmpty(eventName)) return;
            if (!activeState.transitions.TryGetValue(eventName, out var to) && !globalTransitions.TryGetValue(eventName, out to)) return;
            EnterState(GetState(to));
        }

        public void GotoPreviousState() {
            if (!running || exiting || PreviousActiveState == null) return;
            EnterState(PreviousActiveState);
        }

        // The owner for UseOwner, else the GameObject the variable holds.
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }

        void EnterState(FsmState to) {
            if (activeState != null) {
                ExitActiveState();
                PreviousActiveState = activeState;
            }
            activeState = to;
            int entry = ++entries;
            foreach (var a in to.Actions) a.Finished = false;
            foreach (var a in to.Actions) {
                a.Entered = true;
                Call(a.OnEnter);
                if (entry != entries || !running) return;   // an event moved it on
            }
            CheckFinished();
        }

        void ExitActiveState() {
            exiting = true;
            foreach (var a in activeState.Actions) {
                if (!a.Entered) continue;
                a.Entered = false;
                Call(a.OnExit);
            }
            exiting = false;
        }

        void CheckFinished() {
            foreach (var a in activeState.Actions) if (!a.Finished) return;
            Event(FinishedEvent);
        }

        // An action that throws is logged and the state machine goes on, as PlayMaker does.
        static void Call(Action message) {
            try {
                message();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}
