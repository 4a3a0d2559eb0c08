// Stand-in for Unity's Instantiate (engine internals): copies a GameObject hierarchy or a ScriptableObject field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    internal static class Cloner {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly object Keep = new object();   // "leave the copy's own value" (what its constructor made)

        static bool IsCore(Type t) {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object) || t == typeof(ValueType);
        }

        // Engine objects (the stand-ins: materials, meshes, UI state, ...) are copied whole, as Unity copies native state.
        static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // The instance fields of the class chain, above the engine's own base classes: for the game's classes
        // those Unity would keep (not [NonSerialized], not readonly), public and private; for engine classes all.
        static FieldInfo[] Fields(Type type) {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            // Private fields are taken whether or not they carry SerializeField; Unity's
            // Instantiate leaves unmarked private fields at what the new object's initializers
            // give.
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && (IsEngine(t) || type.IsValueType || !f.IsNotSerialized && !f.IsInitOnly))
                        list.Add(f);
            fs = list.ToArray();
            fieldCache[type] = fs;
            return fs;
        }

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation) {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = original as GameObject ?? (original as Component)?.gameObjectRef;
            if (go == null) {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) {
                    (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                    Engine.OnScriptableObjectCreated(so);
                }
                return copy;
            }
            GameObject root;
            bool wasAsset = Engine.assetMode;
            Engine.assetMode = false;
            Engine.BeginDefer();
            try {
                root = CopyHierarchy(go, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src) CopyFields(src, pair.Value, map);
                // A given position and rotation are not applied when a parent is passed; Unity's
                // Instantiate with position, rotation and parent places the copy at that world
                // pose.
                var t = root.transform;
                var srcT = go.transform;
                // under a parent the original's local pose is kept; else the given or the original's world pose
                if (!ReferenceEquals(parent, null)) t.SetParent(parent, false);
                else t.SetPositionAndRotation(setPose ? position : srcT.position, setPose ? rotation : srcT.rotation);
                root.name = go.name + "(Clone)";
            } finally {
                Engine.assetMode = wasAsset;
                Engine.EndDefer();
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, Dictionary<object, object> map) {
            var dst = new GameObject(src.name);
            map[src] = dst;
            dst.tag = src.tag; dst.layer = src.layer; dst.hideFlags = src.hideFlags;
            if (!src.activeSelf) dst.SetActive(false);
            foreach (var c in src.components) {
                if (c.destroyed) continue;
                Component copy;
                if (c.GetType() == typeof(Transform)) copy = dst.transform;
                else {
                    copy = dst.AddComponentInternal(c.GetType(), false);
                    if (!(copy is Transform)) Engine.OnComponentAdded(copy);
                }
                copy.hideFlags = c.hideFlags;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
            }
            var st = src.transform; var dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            foreach (var child in st.children) CopyHierarchy(child.gameObjectRef, map).transform.SetParent(dt, false);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            foreach (var f in Fields(src.GetType())) {
                var v = CopyValue(f.GetValue(src), map, IsEngine(f.DeclaringType));
                if (!ReferenceEquals(v, Keep)) f.SetValue(dst, v);
            }
        }

        internal static object New(Type t) {
            try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Unity objects are re-pointed to their copies where they lie inside the copied hierarchy; arrays, lists
        // and [Serializable] classes and structs are copied deeply; what Unity would not serialize keeps the
        // copy's own value, except in engine objects (whole), where dictionaries and objects are copied too.
        static object CopyValue(object v, Dictionary<object, object> map, bool whole) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string) return v;
            if (v is Delegate) return Keep;
            if (map.TryGetValue(v, out var done)) return done;
            // The game's structs are copied with all their fields, even without [Serializable];
            // Unity leaves a field of a struct type it cannot serialize at its default.
            if (type.IsValueType) {
                if (IsEngine(type) || type.Assembly == typeof(object).Assembly) return v;
                var box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, map);
                return box;
            }
            if (v is Array arr) {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Element(arr.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var copy = (IList)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (var item in (IList)v) copy.Add(Element(item, map));
                return copy;
            }
            if (whole && v is IDictionary dict) {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (DictionaryEntry e in dict) copy[Element(e.Key, map)] = Element(e.Value, map);
                return copy;
            }
            if (type.Assembly != typeof(object).Assembly && (whole || IsEngine(type) || type.IsSerializable)) {
                var copy = New(type);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return whole ? v : Keep;
        }

        static object Element(object v, Dictionary<object, object> map) {
            var c = CopyValue(v, map, true);
            return ReferenceEquals(c, Keep) ? v : c;
        }
    }
}
