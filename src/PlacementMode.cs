/// <summary>
/// How a SplineObject is placed: on its spline, or by code that moves it.
/// </summary>
public enum PlacementMode
{
    Spline,
    CodeDriven,
}
