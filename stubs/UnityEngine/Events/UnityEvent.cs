// Stand-in for Unity's UnityEngine.Events (UnityAction delegates and UnityEvent with 0, 1 and 2 arguments).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added from code; they are runtime state, so a copied object starts with none.
    [Serializable]
    public abstract class UnityEventBase {
        [NonSerialized] List<Delegate> listeners;

        protected void AddDelegate(Delegate d) {
            if (d == null) return;
            if (listeners == null) listeners = new List<Delegate>();
            listeners.Add(d);
        }

        protected void RemoveDelegate(Delegate d) {
            if (d == null || listeners == null) return;
            // removes every entry with the same target and method, as Unity does
            listeners.RemoveAll(l => l.Equals(d));
        }

        // A snapshot in the order added, so a listener may add or remove listeners while it runs.
        protected Delegate[] Snapshot() { return listeners == null ? Array.Empty<Delegate>() : listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase {
        public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Snapshot()) a(arg0, arg1); }
    }
}
