using UnityEngine;

/// <summary>
/// Lays out copies of a prefab along a spline in the editor; SpreadAnimationStartTimesOnSpline
/// sits beside it. Nothing of it is used while playing.
/// </summary>
[ExecuteInEditMode]
public class LayoutPrefabOnSpline : MonoBehaviour
{
}
