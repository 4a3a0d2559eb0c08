// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmEvent: a named event; one instance per name.
using System.Collections.Generic;

namespace HutongGames.PlayMaker {
    public class FsmEvent {
        static readonly Dictionary<string, FsmEvent> byName = new Dictionary<string, FsmEvent>();

        FsmEvent(string name) { Name = name; }

        internal string Name { get; }

        public static FsmEvent GetFsmEvent(string eventName) {
            if (!byName.TryGetValue(eventName, out var e)) byName[eventName] = e = new FsmEvent(eventName);
            return e;
        }
    }
}
