/// <summary>
/// Spline helpers for paths that run through a node without naming the spline.
/// </summary>
public static class SplinePathUtils
{
    /// <summary>
    /// The node's position on its default (first) spline; undefined, with an error logged, when
    /// the node is on no spline.
    /// </summary>
    public static SplinePosition GetSplinePosition(this SplineNode node)
    {
        return SplinePositionUtils.GetSplinePosition(node, node.GetDefaultSpline());
    }
}
