/// <summary>
/// Something that holds a position on a spline which tools may read and, when allowed, move.
/// </summary>
public interface ISplinePositionAccessor
{
    SplinePosition splinePosition { get; set; }

    bool CanEditPosition();
}
