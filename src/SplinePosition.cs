using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public struct SplinePosition : IEquatable<SplinePosition>
{
    [SerializeField]
    Spline _spline;

    [SerializeField]
    float _offset;

    private SplinePosition(Spline spline, float offset)
    {
        _spline = spline;
        _offset = offset;
    }

    public static SplinePosition undefined
    {
        // With a null spline, param reads 0 and IsValid is false.
        get { return new SplinePosition(null, -1f); }
    }

    /// <summary>
    /// position given by spline + offset from the start
    /// </summary>
    public static SplinePosition WithOffset(Spline spline, float offset)
    {
        return new SplinePosition(spline, offset);
    }

    /// <summary>
    /// position given by spline + param [0..1] from the start
    /// </summary>
    public static SplinePosition WithParam(Spline spline, float param)
    {
        // Stores an absolute offset, so a later change of spline length moves the fraction. For
        // example, param 0.25 on length 20 gives offset 5. The spline must be non-null.
        return new SplinePosition(spline, param * spline.Length);
    }

    public Spline spline
    {
        get { return _spline; }
    }

    /// <summary>
    /// offset from start in value range [0, length]
    /// </summary>
    public float offset
    {
        get { return _offset; }
    }

    /// <summary>
    /// offset param [0..1] from start
    /// </summary>
    public float param
    {
        get { return _offset * splineInverseLength; }
    }

    /// <summary>
    /// wraps around when crossing bounds of auto-closed spline
    /// </summary>
    public SplinePosition Wrapped()
    {
        if (spline != null && spline.autoClose)
        {
            SplinePosition result = this;
            // Only one length is added or subtracted. With length 10, offset -3 becomes 7, but
            // offset 25 becomes only 15 and stays out of range. Offsets exactly 0 or equal to the
            // length are kept as they are.
            if (result._offset < 0f)
                result._offset += spline.Length;
            else if (result._offset > spline.Length)
                result._offset -= spline.Length;
            return result;
        }
        return this;
    }

    /// <summary>
    /// helper for external access to positional relation (param [0..1]) to entire splines length.
    /// </summary>
    public float splineInverseLength
    {
        get { return spline != null ? spline.InverseLength : 0f; }
    }

    /// <summary>
    /// length of spline this position refers. 0f if position invalid.
    /// </summary>
    public float splineLength
    {
        get { return spline != null ? spline.Length : 0f; }
    }

    public bool IsValid()
    {
        // Checked through param, so an offset below 0 or above the length is invalid, even on an
        // auto-closed spline that has not been wrapped.
        return _spline != null && param >= 0f && param <= 1f;
    }

    public Vector3 GetPosition()
    {
        return spline.GetPositionOnSpline(param);
    }

    public Quaternion GetOrientation()
    {
        return GetRotation();
    }

    /// <summary>
    /// gets the spline direction at this position
    /// </summary>
    public Quaternion GetRotation()
    {
        // Orientation is never sampled closer than 0.001 to either end, so a position before the
        // start or past the end gets the end orientation. For example, param 1.2 is sampled at
        // 0.999.
        return spline.GetOrientationOnSpline(Mathf.Clamp(param, 0.001f, 0.999f));
    }

    /// <summary>
    /// forwards to a masked rotation, computed by calling GetRotation() first
    /// </summary>
    public Quaternion GetRotation(AxisMask mask)
    {
        return AxisMask.Mask(mask, GetRotation());
    }


    /// <summary>
    /// forwards to a masked eulers, computed by calling GetRotation() first
    /// </summary>
    public Vector3 GetRotationEulers(AxisMask mask)
    {
        return AxisMask.Mask(mask, GetRotation().eulerAngles);
    }

    /// <summary>
    /// get nearest spline node, null if no nodes on spline
    /// </summary>
    public SplineNode FindNearestSplineNode()
    {
        SplineNode nearest = null;
        float minDistance = float.MaxValue;
        // Stops at the first node that is no closer than the previous one, so the result is the
        // nearest node only when nodes are ordered by PosInSpline. With no nodes this returns
        // null, and a null spline throws here.
        foreach (var node in spline.splineNodesArray)
        {
            float distance = Mathf.Abs(node.Parameters[spline].PosInSpline - param);
            if (distance < minDistance)
        {
                minDistance = distance;
                nearest = node;
            }
            else // for robustness reason, quit as soon as the param
            {    // is too far to be the smallest anymore
                break;
            }
        }
        return nearest;
    }

    public override string ToString()
    {
        return string.Format(
            "[{0}:{1}]", spline == null ? "NULL" : spline.name, offset);
    }

    public bool Equals(SplinePosition other)
    {
        // Offsets within 1e-05 of each other count as equal, so two positions can be equal without
        // their stored offsets being identical.
        return spline == other.spline && MathUtils.Almost(offset, other.offset, 1e-05f);
    }

    public static bool operator== (SplinePosition A, SplinePosition B)
    {
        return A.Equals(B);
    }

    public static bool operator!= (SplinePosition A, SplinePosition B)
    {
        return !(A == B);
    }

    public override int GetHashCode()
    {
        if (spline == null)
            return 0;
        return spline.GetHashCode() + 31 * offset.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is SplinePosition && Equals((SplinePosition)obj);
    }

    public int CompareTo(SplinePosition other)
    {
        // Positions on the same spline, including two with no spline, are ordered by offset. A
        // position with no spline sorts after any position with one. Different splines are ordered
        // by instance ID.
        if (spline == other.spline)
            return offset.CompareTo(other.offset);
        if (spline == null)
            return 1;
        if (other.spline == null)
            return -1;
        return spline.GetInstanceID().CompareTo(other.spline.GetInstanceID());
    }
}

[Serializable]
public struct SplineParamRange : ISplineRange, IEquatable<ISplineRange>
{
    [SerializeField]
    Spline _spline;

    [SerializeField, MinMaxSlider(0f, 1f)]
    FloatRange _paramRange;

    public SplineParamRange(Spline spline, FloatRange paramRange)
    {
        _spline = spline;
        _paramRange = paramRange;
    }

    public SplineParamRange(Spline spline, float from, float to)
    {
        _spline = spline;
        _paramRange = new FloatRange(from, to);
    }

    public Spline spline
    {
        get { return _spline; }
        set { _spline = value; }
    }

    /// <summary>
    /// offset range, with absolute values
    /// </summary>
    public FloatRange offsetRange
    {
        get { return paramRange * (spline != null ? spline.Length : 0f); }
        // With no spline the value is scaled by 0 rather than rejected.
        set { paramRange = value * (spline != null ? spline.InverseLength : 0f); }
    }

    /// <summary>
    /// param range, relative to spline
    /// </summary>
    public FloatRange paramRange
    {
        get { return _paramRange; }
        // Values set through this property are clamped to [0, 1], but the constructors store the
        // range as given.
        set { _paramRange = value.ClampRange(0f, 1f); }
    }

    /// <summary>
    /// checks whether a position is _within_ the range. Only if it is on the same spline and within offset range
    /// </summary>
    public bool Contains(SplinePosition pos)
    {
        if (pos.spline == spline)
            return paramRange.Contains(pos.param);
        return false;
    }

    /// <summary>
    /// convenience for the range start
    /// </summary>
    /// <value>The from position.</value>
    public Vector3 FromPos
    {
        get { return spline.GetPositionOnSpline(paramRange.from); }
    }

    /// <summary>
    /// convenience for the range end
    /// </summary>
    /// <value>To position.</value>
    public Vector3 ToPos
    {
        get { return spline.GetPositionOnSpline(paramRange.to); }
    }

    public bool Equals(ISplineRange other)
    {
        // Compares fractions, so this range also equals a SplineOffsetRange that covers the same
        // fraction of the same spline.
        if (spline == other.spline)
            return paramRange.Equals(other.paramRange);
        return false;
    }

    public static bool operator== (SplineParamRange A, ISplineRange B)
    {
        return A.Equals(B);
    }

    public static bool operator!= (SplineParamRange A, ISplineRange B)
    {
        return !(A == B);
    }

    public override int GetHashCode()
    {
        return spline.GetHashCode() + 31 * paramRange.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Accepts either range struct, so the two kinds can be compared through ISplineRange.
        if ( obj is SplineParamRange)
            return Equals((SplineParamRange)obj);
        else return obj is SplineOffsetRange && Equals((SplineOffsetRange)obj);
    }
}

[Serializable]
public struct SplineOffsetRange : ISplineRange, IEquatable<ISplineRange>
{
    [SerializeField]
    Spline _spline;

    [SerializeField]
    FloatRange _offsetRange;

    public SplineOffsetRange(Spline spline, FloatRange offsetRange)
    {
        _spline = spline;
        _offsetRange = offsetRange;
    }

    public SplineOffsetRange(Spline spline, float from, float to)
    {
        _spline = spline;
        _offsetRange = new FloatRange(from, to);
    }

    public Spline spline
    {
        get { return _spline; }
        set { _spline = value; }
    }

    /// <summary>
    /// offset range, with absolute values
    /// </summary>
    public FloatRange offsetRange
    {
        get { return _offsetRange; }
        set { _offsetRange = value; }
    }

    /// <summary>
    /// param range, relative to spline. Warning; accessing this properties causes precomputation of conversion. 
    /// Use sparsely when touching performance critical parts.
    /// </summary>
    public FloatRange paramRange
    {
        get
        {
            return _offsetRange * (_spline != null ? _spline.InverseLength : 0f);
        }
        set
        {
            // Without a spline the range is left unchanged and only a warning is logged.
            if (_spline != null)
                _offsetRange = value * spline.Length;
            else Debug.LogWarning("Cannot set SplineOffsetRange via param values without a valid spline");
        }
    }

    /// <summary>
    /// checks whether a position is _within_ the range. Only if it is on the same spline and within offset range
    /// </summary>
    public bool Contains(SplinePosition pos)
    {
        // Tested on absolute offsets, so it does not depend on the spline's current inverse
        // length.
        return pos.spline == spline && _offsetRange.Contains(pos.offset);
    }

    /// <summary>
    /// convenience for the range start
    /// </summary>
    /// <value>The from position.</value>
    public Vector3 FromPos
    {
        get { return spline.GetPositionOnSpline(paramRange.from); }
    }

    /// <summary>
    /// convenience for the range end
    /// </summary>
    /// <value>To position.</value>
    public Vector3 ToPos
    {
        get { return spline.GetPositionOnSpline(paramRange.to); }
    }

    public bool Equals(ISplineRange other)
    {
        // Compares absolute offsets, unlike SplineParamRange, which compares fractions.
        return spline == other.spline && offsetRange.Equals(other.offsetRange);
    }

    public static bool operator== (SplineOffsetRange A, ISplineRange B)
    {
        return A.Equals(B);
    }

    public static bool operator!= (SplineOffsetRange A, ISplineRange B)
    {
        return !(A == B);
    }

    public override int GetHashCode()
    {
        return spline.GetHashCode() + 31 * paramRange.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is SplineOffsetRange)
            return Equals((SplineOffsetRange)obj);
        return obj is SplineParamRange && Equals((SplineParamRange)obj);
    }
}

[Serializable]
public struct SplineVolume : IEquatable<SplineVolume>
{
    public static readonly SplineVolume undefined = default(SplineVolume);

    [SerializeField]
    SplineParamRange[] _areas;

    public SplineVolume(List<SplineParamRange> areas)
    {
        // Copies the list, so later changes to the list do not alter the volume.
        _areas = areas.ToArray();
    }

    public SplineParamRange[] areas
    {
        get { return _areas; }
    }

    /// <summary>
    /// True if any area contains the position. An empty area array always gives false.
    /// </summary>
    public bool IsInsideVolume(SplinePosition position)
    {
        for (int i = 0; i < _areas.Length; ++i)
        {
            if (_areas[i].Contains(position))
                return true;
        }
        return false;
    }

    public static bool operator== (SplineVolume A, SplineVolume B)
    {
        return A.Equals(B);
    }

    public static bool operator!= (SplineVolume A, SplineVolume B)
    {
        return !(A == B);
    }

    public override int GetHashCode()
    {
        return ListUtils.GetListHash(areas);
    }

    public override bool Equals(object obj)
    {
        return obj is SplineVolume && Equals((SplineVolume)obj);
    }

    public bool Equals(SplineVolume other)
    {
        // Order-independent match of the two area sets, using IsSimilar for each pair.
        return ListUtils.ScrambledEquals(areas, other.areas, new ListUtils.CustomEqualityComparer<SplineParamRange>(IsSimilar));
    }

    static bool IsSimilar(SplineParamRange a, SplineParamRange b)
    {
        if (a.spline == b.spline)
            return Mathf.Abs(a.offsetRange.from - b.offsetRange.from) < 0.01f && Mathf.Abs(a.offsetRange.to - b.offsetRange.to) < 0.01f;
        return false;
    }
}
