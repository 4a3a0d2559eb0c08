using UnityEngine;

/// <summary>
/// Collects the spline markers under a noded geometry for ChildSplineMarkerLogicTest; it holds no
/// play-time behaviour.
/// </summary>
public class ChildSplineMarkers : MonoBehaviour
{
}
