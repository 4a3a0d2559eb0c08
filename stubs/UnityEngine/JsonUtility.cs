// Stand-in for Unity's UnityEngine.JsonUtility (engine API): public and [SerializeField] fields, nested
// [Serializable] types, arrays, lists, enums as ints, Unity structs by their fields; System.Text.Json underneath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
    public static class JsonUtility {
        public static string ToJson(object obj) {
            if (obj == null) return "";
            using (var ms = new MemoryStream()) {
                using (var w = new Utf8JsonWriter(ms)) WriteObject(w, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            // Malformed text throws System.Text.Json's JsonException here, not the
            // ArgumentException that Unity's JsonUtility throws.
            using (var doc = JsonDocument.Parse(json)) ReadInto(doc.RootElement, objectToOverwrite);
        }

        // Unity structs (Vector3, Color, ...) go by their public fields.
        static IEnumerable<FieldInfo> StructFields(Type t) { return t.GetFields(BindingFlags.Instance | BindingFlags.Public); }

        static void WriteObject(Utf8JsonWriter w, object obj) {
            w.WriteStartObject();
            var fields = Serializer.IsUnityStruct(obj.GetType()) ? StructFields(obj.GetType()) : Serializer.Fields(obj.GetType());
            foreach (var f in fields) {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t) {
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (v) {
                case bool b: w.WriteBooleanValue(b); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
                case string s: w.WriteStringValue(s); return;
                case char c: w.WriteNumberValue(c); return;
            }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
            if (t == typeof(string)) { w.WriteStringValue(""); return; }
            if (typeof(Object).IsAssignableFrom(t)) {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            var e = Serializer.ElementType(t);
            if (e != null) {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, item, e);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Cloner.New(t));
        }

        static void ReadInto(JsonElement el, object target) {
            if (el.ValueKind != JsonValueKind.Object) return;
            var fields = Serializer.IsUnityStruct(target.GetType()) ? StructFields(target.GetType()) : Serializer.Fields(target.GetType());
            foreach (var f in fields)
                if (el.TryGetProperty(f.Name, out var v)) f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonElement el, Type t, object current) {
            if (t.IsEnum) return Enum.ToObject(t, el.GetInt64());
            if (t == typeof(bool)) return el.GetBoolean();
            if (t == typeof(string)) return el.ValueKind == JsonValueKind.Null ? null : el.GetString();
            if (t == typeof(char)) return (char)el.GetInt32();
            if (t.IsPrimitive) return Convert.ChangeType(el.GetDouble(), t);
            if (typeof(Object).IsAssignableFrom(t)) return current;   // references are not restored from text
            var e = Serializer.ElementType(t);
            if (e != null) {
                var items = el.ValueKind == JsonValueKind.Array ? el.EnumerateArray().Select(x => ReadValue(x, e, null)).ToList() : new List<object>();
                if (t.IsArray) {
                    var arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = current ?? Cloner.New(t);
            if (t.IsValueType) obj = RuntimeHelpers.GetObjectValue(obj);
            ReadInto(el, obj);
            return obj;
        }
    }
}
