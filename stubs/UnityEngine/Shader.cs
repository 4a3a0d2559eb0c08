// Stand-in for Unity's UnityEngine.Shader and ShaderVariantCollection (engine API: names, ids and global values, no GPU).
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Shader : Object {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

        // The same name always gives the same id (ids are handed out in order of first use).
        public static int PropertyToID(string name) {
            lock (ids) {
                if (!ids.TryGetValue(name, out int id)) {
                    id = ids.Count + 1;
                    ids[name] = id;
                }
                return id;
            }
        }

        public static void SetGlobalFloat(string name, float value) { SetGlobalFloat(PropertyToID(name), value); }
        public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }
        public static void SetGlobalColor(string name, Color value) { SetGlobalColor(PropertyToID(name), value); }
        public static void SetGlobalColor(int nameID, Color value) { globals[nameID] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { SetGlobalVector(PropertyToID(name), value); }
        public static void SetGlobalVector(int nameID, Vector4 value) { globals[nameID] = value; }
        public static void SetGlobalTexture(string name, Texture value) { SetGlobalTexture(PropertyToID(name), value); }
        public static void SetGlobalTexture(int nameID, Texture value) { globals[nameID] = value; }

        public static float GetGlobalFloat(string name) { return GetGlobalFloat(PropertyToID(name)); }
        public static float GetGlobalFloat(int nameID) { return globals.TryGetValue(nameID, out object v) && v is float f ? f : 0f; }
        public static Color GetGlobalColor(string name) { return GetGlobalColor(PropertyToID(name)); }
        public static Color GetGlobalColor(int nameID) { return globals.TryGetValue(nameID, out object v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }
        public static Vector4 GetGlobalVector(string name) { return GetGlobalVector(PropertyToID(name)); }
        public static Vector4 GetGlobalVector(int nameID) { return globals.TryGetValue(nameID, out object v) && v is Vector4 w ? w : Vector4.zero; }
        public static Texture GetGlobalTexture(string name) { return GetGlobalTexture(PropertyToID(name)); }
        public static Texture GetGlobalTexture(int nameID) { return globals.TryGetValue(nameID, out object v) ? v as Texture : null; }
    }

    public sealed class ShaderVariantCollection : Object {
        public bool isWarmedUp { get; private set; }

        // Nothing to compile here; the collection only notes that it was asked.
        public void WarmUp() {
            isWarmedUp = true;
        }
    }
}
