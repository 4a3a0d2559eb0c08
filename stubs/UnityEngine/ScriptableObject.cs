// Stand-in for Unity's UnityEngine.ScriptableObject (engine API).
using System;

namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.OnScriptableObjectCreated(so);
            return so;
        }
    }
}
