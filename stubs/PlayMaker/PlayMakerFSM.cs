// Stand-in for PlayMaker's PlayMakerFSM component: holds an Fsm, starts it on Start (and again each time the
// component is re-enabled), updates it each frame, stops it when disabled; events by name.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
    // Enabled FSM components in the order they were enabled.
    static readonly List<PlayMakerFSM> enabledFsms = new List<PlayMakerFSM>();

    // The graph is built by the host on each instance; Instantiate does not copy it.
    [System.NonSerialized] Fsm fsm;
    [System.NonSerialized] bool started;

    public Fsm Fsm {
        get {
            if (fsm == null) fsm = new Fsm { GameObject = gameObject };
            return fsm;
        }
    }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    // Sends the event to every enabled FSM component.
    public static void BroadcastEvent(string eventName) {
        foreach (var f in enabledFsms.ToArray())
            if (f != null && f.isActiveAndEnabled) f.Fsm.Event(eventName);
    }

    void OnEnable() {
        enabledFsms.Add(this);
        if (started) Fsm.Start();
    }

    void Start() {
        started = true;
        Fsm.Start();
    }

    void Update() { Fsm.Update(); }

    void OnDisable() {
        enabledFsms.Remove(this);
        Fsm.Stop();
    }
}
