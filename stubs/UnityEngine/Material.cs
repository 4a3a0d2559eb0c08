// Stand-in for Unity's UnityEngine.Material and MaterialPropertyBlock (engine API: hold property values by id).
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        PropertyValues values = new PropertyValues();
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
            foreach (int id in start.values.Ids()) {
                if (!start.values.TryGetValue(id, out object a) || !end.values.TryGetValue(id, out object b)) continue;
                if (a is float fa && b is float fb) values[id] = fa + (fb - fa) * t;
                else if (a is Color ca && b is Color cb) values[id] = Color.LerpUnclamped(ca, cb, t);
            }
        }

        public void CopyPropertiesFromMaterial(Material mat) {
            shader = mat.shader;
            renderQueue = mat.renderQueue;
            values = mat.values.Copy();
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

    public sealed class MaterialPropertyBlock {
        PropertyValues values = new PropertyValues();

        public void Clear() { values.Clear(); }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { values[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return values.TryGetValue(nameID, out object v) && v is float f ? f : 0f; }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { values[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return values.TryGetValue(nameID, out object v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f); }

        public void SetVector(int nameID, Vector4 value) { values[nameID] = value; }
        public Vector4 GetVector(int nameID) { return values.TryGetValue(nameID, out object v) && v is Vector4 w ? w : Vector4.zero; }

        public void SetTexture(int nameID, Texture value) { values[nameID] = value; }
        public Texture GetTexture(int nameID) { return values.TryGetValue(nameID, out object v) ? v as Texture : null; }

        internal MaterialPropertyBlock Copy() {
            return new MaterialPropertyBlock { values = values.Copy() };
        }

        internal void CopyFrom(MaterialPropertyBlock other) {
            values = other == null ? new PropertyValues() : other.values.Copy();
        }
    }

    // Property values by id; a list of plain entries so that Instantiate copies a material's values with it.
    [Serializable]
    sealed class PropertyValues {
        [Serializable]
        struct Entry {
            public int id;
            public object value;
        }

        List<Entry> entries = new List<Entry>();

        internal int Count => entries.Count;

        internal bool ContainsKey(int id) => entries.FindIndex(e => e.id == id) >= 0;

        internal bool TryGetValue(int id, out object value) {
            int i = entries.FindIndex(e => e.id == id);
            value = i >= 0 ? entries[i].value : null;
            return i >= 0;
        }

        internal object this[int id] {
            set {
                int i = entries.FindIndex(e => e.id == id);
                if (i >= 0) entries[i] = new Entry { id = id, value = value };
                else entries.Add(new Entry { id = id, value = value });
            }
        }

        internal void Clear() { entries.Clear(); }

        internal List<int> Ids() => entries.ConvertAll(e => e.id);

        internal PropertyValues Copy() => new PropertyValues { entries = new List<Entry>(entries) };
    }
}
