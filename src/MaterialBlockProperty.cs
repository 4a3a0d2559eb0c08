/*
 * Describes one shader property value, keyed by name, for writing into a MaterialPropertyBlock. A
 * single struct carries fields for every kind of value, and type picks the one that counts; Range
 * keeps its value in the float field and its bounds in vector.x and vector.y. The shader ID for
 * the key is cached in a non-serialized field. Equality, hashing, blending and printing all switch
 * on type, so fields of other kinds are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public struct MaterialBlockProperty : IEquatable<MaterialBlockProperty>
{
    public enum Type
    {
        Colour,
        Vector,
        Float,
        Range,
        Texture
    }

    [SerializeField] public Type type;
    [NonSerialized] private int _ID;
    [SerializeField, FormerlySerializedAs("key")] private string _key;
    [SerializeField, ColorUsage(true, true, 0f, 8f, 0.125f, 3f)] private Color _colour;
    [SerializeField, DisabledEnumProperty("type", Type.Texture, DisabledFlags.HIDE)] private Texture _texture;
    [SerializeField, DisabledEnumProperty("type", Type.Float, DisabledFlags.HIDE)] private float _value;
    [SerializeField, DisabledEnumProperty("type", Type.Vector, DisabledFlags.HIDE)] private Vector4 _vector;

    public MaterialBlockProperty(MaterialBlockProperty other)
    {
        _key = other._key;
        type = other.type;
        _colour = other._colour;
        _texture = other._texture;
        _value = other._value;
        _vector = other._vector;
        // The copy drops the cached ID, so it is looked up again on first read.
        _ID = 0;
    }

    public MaterialBlockProperty(string key, Vector4 vector)
    {
        this = new MaterialBlockProperty();
        // Going through the key setter also caches the ID straight away.
        this.key = key;
        type = Type.Vector;
        _vector = vector;
    }

    public MaterialBlockProperty(string key, Color colour)
    {
        this = new MaterialBlockProperty();
        this.key = key;
        type = Type.Colour;
        _colour = colour;
    }

    public MaterialBlockProperty(string key, float value)
    {
        this = new MaterialBlockProperty();
        this.key = key;
        type = Type.Float;
        _value = value;
    }

    public MaterialBlockProperty(string key, Texture tex)
    {
        this = new MaterialBlockProperty();
        this.key = key;
        type = Type.Texture;
        _texture = tex;
    }

    public MaterialBlockProperty(string key, float value, FloatRange range)
    {
        this = new MaterialBlockProperty();
        this.key = key;
        type = Type.Range;
        _value = value;
        // Bounds go into vector, e.g. 0 to 5 gives (0, 5, 0, 0); Lerp does not blend them and
        // Equals ignores them.
        _vector = new Vector4(range.from, range.to, 0.0f, 0.0f);
    }

    public MaterialBlockProperty Clone() { return new MaterialBlockProperty(this); }
    public MaterialBlockProperty WithCachedID() { MaterialBlockProperty clone = this; clone._ID = ID; return clone; }
    /// <summary>
    /// A null or empty key marks an unset property.
    /// </summary>
    public bool IsValid() { return !string.IsNullOrEmpty(key); }

    public int ID
    {
        get
        {
            // Zero means not cached. The cache is written into whichever copy the getter runs on,
            // so reading ID through a property that returns a copy looks it up each time.
            if (_ID == 0)
            {
                _ID = Shader.PropertyToID(key);
            }
            return _ID;
        }
        set { _ID = value; }
    }

    public string key
    {
        get { return _key; }
        set
        {
            _key = value;
            _ID = Shader.PropertyToID(value);
        }
    }

    /// <summary>
    /// Each conversion returns its own field whatever type is set, so a Float property converts to
    /// Color as the default colour.
    /// </summary>
    public static implicit operator Color(MaterialBlockProperty mpb) { return mpb.colour; }
    public static implicit operator Texture(MaterialBlockProperty mpb) { return mpb.texture; }
    public static implicit operator float(MaterialBlockProperty mpb) { return mpb.value; }
    public static implicit operator Vector4(MaterialBlockProperty mpb) { return mpb.vector; }

    public Color colour { get { return _colour; } set { _colour = value; } }
    public Texture texture { get { return _texture; } }
    public float value { get { return _value; } }
    public Vector4 vector { get { return _vector; } set { _vector = value; } }
    /// <summary>
    /// Maps to vector.x and vector.y; setting it clears z and w.
    /// </summary>
    public FloatRange range { get { return new FloatRange(vector.x, vector.y); } set { _vector = new Vector4(value.from, value.to, 0.0f, 0.0f); } }

    public bool Equals(MaterialBlockProperty other)
    {
        // Different types or keys are never equal. Float and Range compare only the value with
        // MathUtils.Almost, and textures use Unity object equality.
        if (other.type == type && other.key == key)
        {
            switch (type)
            {
                case Type.Colour: return colour == other.colour;
                case Type.Texture: return texture == other.texture;
                case Type.Float:
                case Type.Range: return MathUtils.Almost(value, other.value);
                case Type.Vector: return MathUtils.Almost(vector, other.vector);
            }
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (!(obj is MaterialBlockProperty)) return false;
        return Equals((MaterialBlockProperty)obj);
    }


    public override int GetHashCode()
    {
        unchecked
        {
            // Overflow is fine, just wrap
            int hash = key.GetHashCode();
            // Since * binds tighter than ^, each step is (hash * 31) ^ part.
            hash = hash * 31 ^ type.GetHashCode();
            switch (type)
            {
                case Type.Colour: return hash = hash * 31 ^ colour.GetHashCode();
                case Type.Texture: return hash = hash * 31 ^ texture.GetHashCode();
                case Type.Float:
                case Type.Range: return hash = hash * 31 ^ value.GetHashCode();
                case Type.Vector: return hash = hash * 31 ^ vector.GetHashCode();
                default: return hash;
            }
        }
    }

    public static void Lerp(MaterialBlockProperty A, MaterialBlockProperty B, float t, ref MaterialBlockProperty output)
    {
        // On mismatched types it logs and returns, leaving output untouched.
        if (A.type != B.type) { Debug.LogErrorFormat("Lerp({0}, {1}) FAILED - Mismatched Type", A, B); return; }

        // Type, key and ID come from A; B only supplies the other endpoint.
        output.type = A.type;
        output._ID = A.ID;
        output._key = A.key;

        switch (A.type)
        {
            case Type.Colour: output._colour = Color.Lerp(A.colour, B.colour, t); break;
            // Textures are not blended, so the output takes A's texture for any t.
            case Type.Texture: output._texture = A.texture; break;
            case Type.Float:
            // Range blends only the value, e.g. 2 and 6 at t 0.5 give 4; output keeps whatever
            // bounds it already had.
            case Type.Range: output._value = Mathf.Lerp(A.value, B.value, t); break;
            case Type.Vector: output._vector = Vector4.Lerp(A.vector, B.vector, t); break;
        }
    }

    public override string ToString()
    {
        switch (type)
        {
            case Type.Colour: return string.Format("[MaterialBlockProperty({0}) {1}]", type, colour);
            case Type.Texture: return string.Format("[MaterialBlockProperty({0}) {1}]", type, texture);
            case Type.Float: return string.Format("[MaterialBlockProperty({0}) {1}]", type, value);
            case Type.Vector: return string.Format("[MaterialBlockProperty({0}) {1}]", type, vector);
            case Type.Range: return string.Format("[MaterialBlockProperty({0}) {1} ({2})]", type, value, range);
            default: return string.Format("[MaterialBlockProperty(UNKNOWN {0})]", type);
        }
    }
}
