/*
 * Pairs two values of one shader property with a curve and yields the value in between for a given
 * t. Lerp maps t through the curve and blends first into second, writing into a cached property
 * that is reused between calls. Key, ID and Type all come from first.
 */
using System;
using UnityEngine;

[Serializable]
public struct LerpMaterialBlockProperty
{
    [SerializeField] private MaterialBlockProperty first;
    [SerializeField] private MaterialBlockProperty second;
    [SerializeField] private AnimationCurve curve;

    [NonSerialized] private MaterialBlockProperty lerpedProperty;

    public LerpMaterialBlockProperty(string key, Color colourA, Color colourB)
    {
        first = new MaterialBlockProperty(key, colourA);
        second = new MaterialBlockProperty(key, colourB);
        curve = AnimationCurveUtils.Linear;
        lerpedProperty = new MaterialBlockProperty(key, colourA);
    }

    public LerpMaterialBlockProperty(string key, float valueA, float valueB)
    {
        first = new MaterialBlockProperty(key, valueA);
        second = new MaterialBlockProperty(key, valueB);
        curve = AnimationCurveUtils.Linear;
        lerpedProperty = new MaterialBlockProperty(key, valueA);
    }

    public LerpMaterialBlockProperty(string key, float valueA, float valueB, FloatRange range)
    {
        first = new MaterialBlockProperty(key, valueA, range);
        second = new MaterialBlockProperty(key, valueB, range);
        curve = AnimationCurveUtils.Linear;
        lerpedProperty = new MaterialBlockProperty(key, valueA);
    }

    public string Key { get { return First.key; } }
    public int ID { get { return First.ID; } }
    public MaterialBlockProperty.Type Type { get { return First.type; } }
    public MaterialBlockProperty First { get { return first; } }
    public MaterialBlockProperty Second { get { return second; } }
    public AnimationCurve Curve { get { return curve; } }

    public MaterialBlockProperty Lerp(float t)
    {
        // If the curve maps 0.25 to 0.25, floats 2 and 10 give 4. The result is a copy, and
        // calling this on a copy of the struct updates only that copy's cache.
        MaterialBlockProperty.Lerp(First, Second, curve.Evaluate(t), ref lerpedProperty);
        return lerpedProperty;
    }

    public LerpMaterialBlockProperty WithCachedID()
    {
        // Fills the shader IDs on copies of both ends; the receiver is left unchanged, so the
        // returned value is the one to keep.
        LerpMaterialBlockProperty copy = this;
        copy.first = copy.first.WithCachedID();
        copy.second = copy.second.WithCachedID();
        return copy;
    }

    public override int GetHashCode() { return first.GetHashCode() ^ second.GetHashCode(); }
}
