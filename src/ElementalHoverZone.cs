using UnityEngine;

/// <summary>
/// A component that marks a space with in which a elemental can wander
/// </summary>
public class ElementalHoverZone : MonoBehaviour
{
    public Color gizmoColour = GameObjectUtils.WithAlpha(Color.cyan, 0.25f);

    /// <summary>
    /// The scale range that an elemental can be in this space
    /// </summary>
    public FloatRange elementalScaleInArea = new FloatRange(1f, 1f);

    /// <summary>
    /// The speed multiplier applied to an elemental wandering in this space
    /// </summary>
    public float elementalSpeedMultiplier = 1f;

    /// <summary>
    /// Picks a point inside the zone's unit sphere in local space, so the zone's scale and rotation
    /// shape it into an ellipsoid.
    /// </summary>
    public Vector3 GetRandomPointInside()
    {
        return MapUnitSquareToArea(Random.insideUnitSphere);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = gizmoColour;
        // The cube is twice the lossy scale because local coordinates run from -1 to 1, though the
        // actual zone is a sphere.
        Gizmos.DrawCube(transform.TransformPoint(Vector3.zero), transform.lossyScale * 2f);
    }

    public Vector3 MapUnitSquareToArea(Vector3 offset)
    {
        return transform.TransformPoint(offset);
    }

    /// <summary>
    /// Strictly less than 1, so points on the surface count as outside.
    /// </summary>
    public bool Contains(Vector3 point)
    {
        return transform.InverseTransformPoint(point).sqrMagnitude < 1f;
    }
}
