// Stand-in for the SuperSplines asset's Spline component (global namespace); the curve math is done for real.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A curve through the world positions of its nodes, in the order of splineNodesArray (filled from the child
// SplineNodes when left empty). The parameter used by every query is a share of the arc length: 0 is the first
// node, 1 the end of the last segment (back at the first node when the spline is closed), 0.5 half the length.
// Each node learns its own parameter through SplineNode.Parameters[spline].PosInSpline.
// The arc-length table is rebuilt whenever a node moves or a setting changes, so queries always match the nodes.
public class Spline : MonoBehaviour {
    // Hermite: a smooth curve through every node, its tangent at a node being the line from the previous to
    // the next node scaled by the tension. Linear: straight lines from node to node.
    public enum InterpolationMode { Hermite, Linear }

    // The modes below have only the member the game uses: the curve faces along itself, with `normal` (turned
    // with the spline's transform) as up, and is refreshed whenever its nodes change.
    public enum RotationMode { Tangent }
    public enum TangentMode { UseTangents }
    public enum NormalMode { UseGlobalSplineNormal }
    public enum UpdateMode { EveryFrame }

    public List<SplineNode> splineNodesArray = new List<SplineNode>();

    public InterpolationMode interpolationMode;
    public RotationMode rotationMode;
    public TangentMode tangentMode;
    public NormalMode normalMode;
    public UpdateMode updateMode;

    public bool autoClose;
    public bool perNodeTension;
    // 0.5 makes the Hermite curve a Catmull-Rom curve; 0 gives sharp corners at the nodes.
    public float tension = 0.5f;
    public Vector3 normal = Vector3.up;
    // Samples per segment for the arc-length table, in tens.
    public int interpolationAccuracy = 5;

    // Every spline that exists, so that a node's Parameters can be brought up to date on their own.
    static readonly List<Spline> allSplines = new List<Spline>();

    SplineNode[] nodes = new SplineNode[0];
    Vector3[] points = new Vector3[0];
    Vector3[] tangents = new Vector3[0];
    float[] cumulative = new float[] { 0f };
    int stepsPerSegment = 1;
    float length;
    // The settings and each node's position and tension the table was built from.
    float[] builtFrom;

    void Awake() {
        Refresh();
    }

    public float Length {
        get { Refresh(); return length; }
    }

    public float InverseLength {
        get { Refresh(); return length > 0f ? 1f / length : 0f; }
    }

    // Closed in effect: autoClose is set and there are enough nodes to make a loop.
    public bool AutoClose {
        get { Refresh(); return IsClosed(); }
    }

    public SplineNode[] SplineNodes {
        get { Refresh(); return (SplineNode[])nodes.Clone(); }
    }

    public Vector3 GetPositionOnSpline(float param) {
        Refresh();
        if (nodes.Length == 0) {
            return transform.position;
        }
        if (nodes.Length == 1) {
            return points[0];
        }
        int segment;
        float t;
        Locate(param, out segment, out t);
        return Evaluate(segment, t);
    }

    public Quaternion GetOrientationOnSpline(float param) {
        Refresh();
        if (nodes.Length == 0) {
            return transform.rotation;
        }
        if (nodes.Length == 1) {
            return nodes[0].transform.rotation;
        }
        int segment;
        float t;
        Locate(param, out segment, out t);
        return Quaternion.LookRotation(Direction(segment, t), transform.TransformDirection(normal));
    }

    // Searches [start, end] in steps of `step` for the parameter whose point is nearest to `point`, then
    // narrows the search around the best one (a tenth of the step each time) until `iterations` passes are done.
    public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step) {
        Refresh();
        return Search(p => (GetPositionOnSpline(p) - point).sqrMagnitude, iterations, start, end, step);
    }

    // The parameter of the point on the spline nearest to the ray (a half-line from its origin).
    public float GetClosestPointParamToRay(Ray ray) {
        Refresh();
        Vector3 origin = ray.origin;
        Vector3 direction = ray.direction.normalized;
        return Search(p => {
            Vector3 q = GetPositionOnSpline(p);
            float along = Mathf.Max(0f, Vector3.Dot(q - origin, direction));
            return (q - (origin + direction * along)).sqrMagnitude;
        }, 3, 0f, 1f, 0.01f);
    }

    static float Search(System.Func<float, float> distance, int iterations, float start, float end, float step) {
        float best = start;
        float bestDistance = distance(start);
        float from = start;
        float to = end;
        for (int pass = 0; pass < iterations; pass++) {
            int count = Mathf.CeilToInt((to - from) / step);
            for (int i = 0; i <= count; i++) {
                float p = Mathf.Min(from + i * step, to);
                float d = distance(p);
                if (d < bestDistance) {
                    bestDistance = d;
                    best = p;
                }
            }
            from = Mathf.Max(start, best - step);
            to = Mathf.Min(end, best + step);
            step *= 0.1f;
        }
        return best;
    }

    // Brings up to date every living spline that holds the node (or takes its nodes from its children), so that
    // the node's Parameters hold their current values.
    internal static void RefreshSplinesOf(SplineNode node) {
        allSplines.RemoveAll(s => !s);
        foreach (Spline spline in allSplines.ToArray()) {
            if (spline.splineNodesArray.Count == 0 || spline.splineNodesArray.Contains(node)) {
                spline.Refresh();
            }
        }
    }

    bool IsClosed() {
        return autoClose && nodes.Length > 2;
    }

    void Refresh() {
        if (!this) {
            return;
        }
        if (!allSplines.Contains(this)) {
            allSplines.Add(this);
        }
        if (splineNodesArray.Count == 0) {
            splineNodesArray.AddRange(GetComponentsInChildren<SplineNode>());
        }
        SplineNode[] live = splineNodesArray.Where(node => node).ToArray();
        var from = new List<float> { (float)interpolationMode, autoClose ? 1f : 0f, perNodeTension ? 1f : 0f, tension, interpolationAccuracy };
        foreach (SplineNode node in live) {
            Vector3 p = node.transform.position;
            from.AddRange(new[] { p.x, p.y, p.z, node.tension });
        }
        if (builtFrom != null && live.SequenceEqual(nodes) && from.SequenceEqual(builtFrom)) {
            return;
        }
        nodes = live;
        builtFrom = from.ToArray();
        Build();
    }

    void Build() {
        int n = nodes.Length;
        points = nodes.Select(node => node.transform.position).ToArray();
        tangents = new Vector3[n];
        bool closed = IsClosed();
        for (int i = 0; i < n; i++) {
            int previous = i > 0 ? i - 1 : (closed ? n - 1 : i);
            int next = i < n - 1 ? i + 1 : (closed ? 0 : i);
            tangents[i] = (points[next] - points[previous]) * (perNodeTension ? nodes[i].tension : tension);
        }

        int segments = SegmentCount();
        stepsPerSegment = 10 * Mathf.Max(1, interpolationAccuracy);
        cumulative = new float[segments * stepsPerSegment + 1];
        Vector3 last = segments > 0 ? Evaluate(0, 0f) : Vector3.zero;
        for (int s = 0; s < segments; s++) {
            for (int k = 1; k <= stepsPerSegment; k++) {
                int index = s * stepsPerSegment + k;
                Vector3 p = Evaluate(s, (float)k / stepsPerSegment);
                cumulative[index] = cumulative[index - 1] + (p - last).magnitude;
                last = p;
            }
        }
        length = cumulative[cumulative.Length - 1];

        for (int i = 0; i < n; i++) {
            float position;
            if (segments == 0) {
                position = 0f;
            } else if (length > 0f) {
                position = cumulative[Mathf.Min(i, segments) * stepsPerSegment] / length;
            } else {
                position = (float)Mathf.Min(i, segments) / segments;
            }
            nodes[i].SetParameter(this, position);
        }
    }

    int SegmentCount() {
        int n = nodes.Length;
        if (n < 2) {
            return 0;
        }
        return IsClosed() ? n : n - 1;
    }

    // Turns a parameter (share of the length) into a segment and the curve parameter inside it.
    void Locate(float param, out int segment, out float t) {
        int segments = SegmentCount();
        if (IsClosed()) {
            param -= Mathf.Floor(param);
        } else {
            param = Mathf.Clamp01(param);
        }
        float sample;
        if (length > 0f) {
            float target = param * length;
            int low = 0;
            int high = cumulative.Length - 1;
            while (high - low > 1) {
                int middle = (low + high) / 2;
                if (cumulative[middle] <= target) {
                    low = middle;
                } else {
                    high = middle;
                }
            }
            float span = cumulative[high] - cumulative[low];
            float fraction = span > 0f ? (target - cumulative[low]) / span : 0f;
            sample = (low + Mathf.Clamp01(fraction)) / stepsPerSegment;
        } else {
            sample = param * segments;
        }
        segment = Mathf.Min(Mathf.FloorToInt(sample), segments - 1);
        t = Mathf.Clamp01(sample - segment);
    }

    Vector3 Evaluate(int segment, float t) {
        int a = segment;
        int b = (segment + 1) % nodes.Length;
        if (interpolationMode == InterpolationMode.Linear) {
            return Vector3.Lerp(points[a], points[b], t);
        }
        float t2 = t * t;
        float t3 = t2 * t;
        return points[a] * (2f * t3 - 3f * t2 + 1f)
            + tangents[a] * (t3 - 2f * t2 + t)
            + points[b] * (-2f * t3 + 3f * t2)
            + tangents[b] * (t3 - t2);
    }

    // The direction the curve runs at a point (the derivative of Evaluate).
    Vector3 Direction(int segment, float t) {
        int a = segment;
        int b = (segment + 1) % nodes.Length;
        if (interpolationMode == InterpolationMode.Linear) {
            return points[b] - points[a];
        }
        float t2 = t * t;
        return points[a] * (6f * t2 - 6f * t)
            + tangents[a] * (3f * t2 - 4f * t + 1f)
            + points[b] * (-6f * t2 + 6f * t)
            + tangents[b] * (3f * t2 - 2f * t);
    }
}
