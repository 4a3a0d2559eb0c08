// Stand-in for the SuperSplines asset's SplineNode component (global namespace).
using System.Collections.Generic;
using UnityEngine;

// A control point of one or more splines: its transform gives the position (and rotation), and each spline it
// belongs to records the node's parameter on that spline in Parameters.
public class SplineNode : MonoBehaviour {
    // Where the node sits on one spline: PosInSpline is its share of that spline's length (0 = start, 1 = end).
    public class NodeParameters {
        public float PosInSpline;
    }

    // Used when the spline takes its tension per node (Spline.perNodeTension).
    public float tension = 0.5f;

    readonly Dictionary<Spline, NodeParameters> parameters = new Dictionary<Spline, NodeParameters>();

    // Spline -> this node's parameters on it. A spline that drops the node or is destroyed keeps its entry
    // until the caller removes it.
    public Dictionary<Spline, NodeParameters> Parameters {
        get {
            Spline.RefreshSplinesOf(this);
            return parameters;
        }
    }

    public Quaternion Rotation {
        get { return transform.rotation; }
    }

    // Existing entries are changed in place, so a caller walking Parameters is not disturbed by a refresh.
    internal void SetParameter(Spline spline, float posInSpline) {
        NodeParameters entry;
        if (!parameters.TryGetValue(spline, out entry)) {
            entry = new NodeParameters();
            parameters.Add(spline, entry);
        }
        entry.PosInSpline = posInSpline;
    }
}
