using UnityEngine;

/// <summary>
/// A garden's stop on the demo menu's boat spline.
/// </summary>
public class MenuGardenObject : MonoBehaviour
{
    public GardenData garden;
    public SplinePosition splinePosition;
}
