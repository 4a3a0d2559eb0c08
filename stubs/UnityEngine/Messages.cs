// Stand-in for Unity's message dispatch (engine internals): finds Awake/Start/Update/... by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class Messages {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless declaration of a method with this name (any access); virtual dispatch
        // does the rest.
        internal static MethodInfo Find(Type type, string name) {
            var key = (type, name);
            if (cache.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) found = m;
            cache[key] = found;
            return found;
        }

        // Calls the message; an exception is logged and the frame goes on, as in Unity.
        internal static object Invoke(Object target, MethodInfo m, object[] args) {
            try {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) return mb.StartCoroutine(e);
                return r;
            } catch (TargetInvocationException ex) {
                Debug.LogException(ex.InnerException ?? ex);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
            return null;
        }

        internal static void Send(Object target, string name) {
            var m = Find(target.GetType(), name);
            if (m != null) Invoke(target, m, null);
        }
    }
}
