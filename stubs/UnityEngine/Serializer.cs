// Stand-in for Unity's serializer rules (engine internals): which fields Unity serializes, and the defaults it
// guarantees (a serialized array, list, string or [Serializable] object is never null after loading or creation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    internal static class Serializer {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField], not [NonSerialized], static or readonly, of a type Unity serializes.
        internal static FieldInfo[] Fields(Type type) {
            if (cache.TryGetValue(type, out var fs)) return fs;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour)
                && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            fs = chain.SelectMany(t => t.GetFields(Flags))
                .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Supported(f.FieldType))
                .ToArray();
            cache[type] = fs;
            return fs;
        }

        internal static bool IsUnityStruct(Type t) { return t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Assembly == typeof(Object).Assembly; }

        internal static Type ElementType(Type t) {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsPlainSerializable(Type t) {
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        internal static bool Supported(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsUnityStruct(t)) return true;
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && Supported(e);
            return IsPlainSerializable(t);
        }

        // Puts what Unity's serializer would in the serialized fields left null: "", empty arrays and lists,
        // new [Serializable] objects (to a limited depth, as Unity).
        internal static void FillNulls(object obj, int depth = 0) {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType())) {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null) {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && ElementType(t) != null) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (ElementType(t) != null) v = Activator.CreateInstance(t);
                    else if (!t.IsValueType && IsPlainSerializable(t) && t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (!t.IsValueType && IsPlainSerializable(t)) FillNulls(v, depth + 1);
            }
        }
    }
}
