// Stand-in for Unity's UnityEngine.Shader and ShaderVariantCollection (engine API: property names and ids, no GPU).
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Shader : Object {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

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

        // Nothing reads shader globals here, so setting one changes nothing.
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalFloat(int nameID, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
    }

    public sealed class ShaderVariantCollection : Object {
        public bool isWarmedUp { get; private set; }

        // Nothing to compile here; the collection only notes that it was asked.
        public void WarmUp() {
            isWarmedUp = true;
        }
    }
}
