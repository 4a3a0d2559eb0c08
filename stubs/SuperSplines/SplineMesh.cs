// Stand-in for the SuperSplines asset's SplineMesh component (global namespace); holds its settings, builds no mesh.
using UnityEngine;

public class SplineMesh : MonoBehaviour {
    // The values come from scene data; nothing here reads them.
    public enum UVMode { }
    public enum SplitMode { }

    public Spline spline;
    public Mesh startBaseMesh;
    public Mesh baseMesh;
    public Mesh endBaseMesh;
    public Mesh[] baseMeshOptions;
    public int segmentCount;
    public UVMode uvMode;
    public Vector2 uvScale;
    public Vector2 xyScale;
    public bool highAccuracy;
    public SplitMode splitMode;
    public float segmentStart;
    public float segmentEnd;
    public int splineSegment;
    public int randomSeed;
}
