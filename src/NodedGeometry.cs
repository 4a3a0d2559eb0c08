using UnityEngine;

/// <summary>
/// Geometry built around spline nodes in the editor; ChildSplineMarkerLogicTest requires it on the
/// same object. Nothing of it is used while playing.
/// </summary>
public class NodedGeometry : MonoBehaviour
{
}
