// Stand-in for Facepunch.Steamworks' Client and its Achievements (no Steam client runs here).
using System;
using System.Collections.Generic;

namespace Facepunch.Steamworks {
    // Instance is null until someone (a test) makes a client; disposing it clears Instance again. No build id
    // or beta branch is known here.
    public class Client : IDisposable {
        public static Client Instance { get; private set; }

        public Achievements Achievements { get; } = new Achievements();

        public int BuildId { get; }

        public string BetaName { get; } = string.Empty;

        public Client() {
            Instance = this;
        }

        public void Dispose() {
            if (Instance == this) {
                Instance = null;
            }
        }
    }

    // Remembers each achievement id triggered, once, in the order they came.
    public class Achievements {
        readonly List<string> triggered = new List<string>();

        public IReadOnlyList<string> Triggered {
            get { return triggered; }
        }

        public void Trigger(string identifier) {
            if (!triggered.Contains(identifier)) {
                triggered.Add(identifier);
            }
        }
    }
}
