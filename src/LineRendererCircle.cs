using UnityEngine;

/// <summary>
/// Draws a flat circle around this object (in the XZ plane) with the LineRenderer beside it.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LineRendererCircle : MonoBehaviour {
    public float radius = 1f;
    public int segments = 32;

    void Start() {
        LineRenderer line = GetComponent<LineRenderer>();
        Vector3 centre = line.useWorldSpace ? transform.position : Vector3.zero;
        Vector3[] points = new Vector3[segments + 1];
        for (int i = 0; i <= segments; i++) {
            float angle = 2f * Mathf.PI * i / segments;
            points[i] = centre + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
        }
        line.positionCount = points.Length;
        line.SetPositions(points);
    }
}
