// Stand-in for the small type-safe event bus the game uses (GameEvent and the global Events).
using System;
using System.Collections.Generic;

public class GameEvent {
}

// Listeners are kept per event type; a listener added twice is kept once.
public class Events {
    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    static readonly Events theInstance = new Events();

    readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

    public static Events instance {
        get { return theInstance; }
    }

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent {
        List<Delegate> list;
        if (!listeners.TryGetValue(typeof(T), out list)) {
            list = new List<Delegate>();
            listeners.Add(typeof(T), list);
        }
        if (!list.Contains(del)) {
            list.Add(del);
        }
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent {
        List<Delegate> list;
        if (listeners.TryGetValue(typeof(T), out list)) {
            list.Remove(del);
        }
    }
}
