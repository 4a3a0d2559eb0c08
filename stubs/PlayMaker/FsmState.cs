// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmState: a named state, its actions in order and its
// event -> state transitions.
using System.Collections.Generic;

namespace HutongGames.PlayMaker {
    public class FsmState {
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        internal FsmState(string name, FsmStateAction[] actions) {
            Name = name;
            Actions = actions;
        }

        internal string Name { get; }

        internal FsmStateAction[] Actions { get; }
    }
}
