// Stand-in for Unity's UnityEngine.Resources (engine API): returns what the host registered under a path.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Resources {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // A registered GameObject answers for its components; a ScriptableObject type with nothing registered
        // gets a blank asset with its field defaults (made once, then kept under that path).
        public static T Load<T>(string path) where T : Object {
            if (assets.TryGetValue(path, out var asset) && asset != null) {
                if (asset is T t) return t;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)go.GetComponent(typeof(T));
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) {
                var so = ScriptableObject.CreateInstance(typeof(T));
                so.name = path;
                assets[path] = so;
                return (T)(Object)so;
            }
            return null;
        }
    }
}
