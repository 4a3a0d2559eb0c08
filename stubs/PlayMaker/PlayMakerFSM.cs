// Stand-in for PlayMaker's PlayMakerFSM component: holds an Fsm, starts it on Start (and again each time the
// component is re-enabled), updates it each frame, stops it when disabled; events by name.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour {
    // Enabled FSM components in the order they were enabled.
    static readonly List<PlayMakerFSM> enabledFsms = new List<PlayMakerFSM>();

    Fsm fsm;

    public Fsm Fsm {
        get {
            if (fsm == null) fsm = new Fsm { GameObject = gameObject };
            return fsm;
        }
    }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    // Sends the event to every enabled FSM component (one disabled meanwhile is stopped and ignores it).
    public static void BroadcastEvent(string eventName) {
        foreach (var f in enabledFsms.ToArray()) f.Fsm.Event(eventName);
    }

    // `started` is the engine's flag: Start has run, so this is a re-enable.
    void OnEnable() {
        enabledFsms.Add(this);
        if (started) Fsm.Start();
    }

    void Start() {
        Fsm.Start();
    }

    void Update() { Fsm.Update(); }

    void OnDisable() {
        enabledFsms.Remove(this);
        Fsm.Stop();
    }
}
