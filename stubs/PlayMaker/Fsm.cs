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

        // A chain of transitions that runs away (e.g. FINISHED looping back to the same state) is stopped with an
        // error, as PlayMaker does.
        const int MaxLoopCount = 100;

        readonly List<FsmState> states = new List<FsmState>();
        readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
        bool running;
        bool exiting;
        int entries;   // counts state entries, so a loop over actions can tell that an event moved the FSM on
        int transitionDepth;

        // The GameObject that owns this state machine (PlayMakerFSM sets its own).
        public GameObject GameObject { get; set; }

        public string StartState { get; set; }

        public FsmState ActiveState { get; private set; }

        public string ActiveStateName { get { return ActiveState?.Name; } }

        public FsmState PreviousActiveState { get; private set; }

        // ---- building the graph (host side) ----
        public FsmState AddState(string name, params FsmStateAction[] actions) {
            if (GetState(name) != null) throw new ArgumentException("State already exists: " + name);
            var state = new FsmState(name, actions ?? new FsmStateAction[0]);
            foreach (var a in state.Actions) a.Fsm = this;
            states.Add(state);
            if (StartState == null) StartState = name;
            return state;
        }

        public void AddTransition(string fromState, string eventName, string toState) {
            var from = GetState(fromState) ?? throw new ArgumentException("No state " + fromState);
            if (GetState(toState) == null) throw new ArgumentException("No state " + toState);
            from.transitions[eventName] = toState;
        }

        public void AddGlobalTransition(string eventName, string toState) {
            if (GetState(toState) == null) throw new ArgumentException("No state " + toState);
            globalTransitions[eventName] = toState;
        }

        FsmState GetState(string name) {
            foreach (var s in states) if (s.Name == name) return s;
            return null;
        }

        // ---- running ----
        // Enters the start state (from scratch if it was running).
        public void Start() {
            Stop();
            running = true;
            PreviousActiveState = null;
            var start = GetState(StartState);
            if (start != null) RunTransition(start);
        }

        // Leaves the active state (OnExit) and stops; events are ignored until the next Start.
        public void Stop() {
            if (!running) return;
            if (ActiveState != null) ExitActiveState();
            ActiveState = null;
            running = false;
        }

        public void Update() {
            if (!running || ActiveState == null) return;
            int entry = entries;
            foreach (var a in ActiveState.Actions) {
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
            if (!running || exiting || ActiveState == null || string.IsNullOrEmpty(eventName)) return;
            if (!ActiveState.transitions.TryGetValue(eventName, out var to) && !globalTransitions.TryGetValue(eventName, out to)) return;
            RunTransition(GetState(to));
        }

        public void GotoPreviousState() {
            if (!running || exiting || PreviousActiveState == null) return;
            RunTransition(PreviousActiveState);
        }

        // The owner for UseOwner, else the GameObject the variable holds.
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject?.Value;
        }

        void RunTransition(FsmState to) {
            if (transitionDepth >= MaxLoopCount) {
                Debug.LogError("Fsm on " + GameObject + ": loop count exceeded entering state " + to.Name);
                return;
            }
            transitionDepth++;
            try {
                EnterState(to);
            } finally {
                transitionDepth--;
            }
        }

        void EnterState(FsmState to) {
            if (ActiveState != null) {
                ExitActiveState();
                PreviousActiveState = ActiveState;
            }
            ActiveState = to;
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
            try {
                foreach (var a in ActiveState.Actions) {
                    if (!a.Entered) continue;
                    a.Entered = false;
                    Call(a.OnExit);
                }
            } finally {
                exiting = false;
            }
        }

        void CheckFinished() {
            foreach (var a in ActiveState.Actions) if (!a.Finished) return;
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
