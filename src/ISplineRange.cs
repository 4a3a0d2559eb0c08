/// <summary>
/// A stretch of one spline, readable both as spline parameters (0..1) and as offsets along its
/// length.
/// </summary>
public interface ISplineRange
{
    Spline spline { get; }
    FloatRange paramRange { get; }
    FloatRange offsetRange { get; }
}
