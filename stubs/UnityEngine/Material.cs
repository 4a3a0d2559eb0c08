// Stand-in for Unity's UnityEngine.Material and MaterialPropertyBlock (engine API: a material holds its property values by id).
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        Dictionary<int, object> values = new Dictionary<int, object>();   // property values by id
        static readonly int colorId = Shader.PropertyToID("_Color");
        static readonly int mainTexId = Shader.PropertyToID("_MainTex");

        Material() {
        }

        public Material(Shader shader) {
            this.shader = shader;
        }

        public Material(Material source) {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Color color { get { return GetColor(colorId); } set { SetColor(colorId, value); } }
        public Texture mainTexture { get { return GetTexture(mainTexId); } set { SetTexture(mainTexId, value); } }

        // Floats and colours found in both materials are blended; other properties are left as they are.
        public void Lerp(Material start, Material end, float t) {
            t = Mathf.Clamp01(t);
            foreach (var (id, a) in new List<KeyValuePair<int, object>>(start.values)) {
                if (!end.values.TryGetValue(id, out object b)) continue;
                if (a is float fa && b is float fb) values[id] = fa + (fb - fa) * t;
                else if (a is Color ca && b is Color cb) values[id] = Color.LerpUnclamped(ca, cb, t);
            }
        }

        public void CopyPropertiesFromMaterial(Material mat) {
            shader = mat.shader;
            renderQueue = mat.renderQueue;
            values = new Dictionary<int, object>(mat.values);
        }

        // No shader declares properties here, so a property exists once a value has been set for it.
        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return values.ContainsKey(nameID); }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { values[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return values.TryGetValue(nameID, out object v) && v is float f ? f : 0f; }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { values[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return values.TryGetValue(nameID, out object v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }

        public void SetTexture(int nameID, Texture value) { values[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return values.TryGetValue(nameID, out object v) ? v as Texture : null; }

        // Scale and offset live in the texture's "_ST" vector (x, y scale; z, w offset), as in Unity.
        Vector4 GetST(string name) {
            return values.TryGetValue(Shader.PropertyToID(name + "_ST"), out object v) && v is Vector4 w ? w : new Vector4(1f, 1f, 0f, 0f);
        }

        public Vector2 GetTextureOffset(string name) {
            Vector4 st = GetST(name);
            return new Vector2(st.z, st.w);
        }

        public Vector2 GetTextureScale(string name) {
            Vector4 st = GetST(name);
            return new Vector2(st.x, st.y);
        }

        public void SetTextureOffset(string name, Vector2 value) {
            Vector4 st = GetST(name);
            values[Shader.PropertyToID(name + "_ST")] = new Vector4(st.x, st.y, value.x, value.y);
        }
    }

    // Nothing reads a property block back here, so its values are not kept.
    public sealed class MaterialPropertyBlock {
        public void Clear() { }
        public void SetFloat(string name, float value) { }
        public void SetFloat(int nameID, float value) { }
        public void SetColor(string name, Color value) { }
        public void SetColor(int nameID, Color value) { }
        public void SetVector(int nameID, Vector4 value) { }
        public void SetTexture(int nameID, Texture value) { }
    }
}
