using UnityEngine;

/// <summary>
/// A region of the scene given as stretches of splines; a spline object is inside when its
/// position lies in any of them.
/// </summary>
public class SceneVolume : MonoBehaviour
{
    public SplineVolume volume;

    public bool IsSplineObjectInRange(SplineObject splineObject)
    {
        // A volume with no areas set holds nothing.
        return volume.areas != null && volume.IsInsideVolume(splineObject.splinePosition);
    }
}
