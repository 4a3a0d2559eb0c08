/*
 * Lists the spline positions that arrive at and leave this node, sorted with
 * SplinePositionUtils.Compare, and lets subclasses pick the exit for a given controller. The
 * inbound and outbound lists are built from the node's Parameters in Start and cached. Outside
 * play mode the getters rebuild them on every call, so edits to the node show up at once. Lookups
 * by spline scan the sorted list and return the first match, or SplinePosition.undefined when
 * there is none.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SplineNode))]
[ExecuteInEditMode]
public abstract class SplinePathConnector : MonoBehaviour, IEditModeBehaviour {
    [DefaultSelf(PropertyFlags.DISABLED)] public SplineNode splineNode;

    [System.NonSerialized] private List<SplinePosition> _inboundPositions;

    [System.NonSerialized] private List<SplinePosition> _outboundPositions;

    public abstract SplinePosition GetOutboundSplinePositionForController(StageTimeObjectController controller);

    public bool IsOnSpline(Spline spline) {
        return splineNode.IsOnSpline(spline);
    }

    public float GetOffsetOnSpline(Spline spline) {
        return GetInboundPositionOnSpline(spline).offset;
    }

    private void Start() {
        _inboundPositions = GetAllInboundSplinePositions().ToSortedList(SplinePositionUtils.Compare);
        _outboundPositions = GetAllOutboundSplinePositions().ToSortedList(SplinePositionUtils.Compare);
    }

    public List<SplinePosition> GetAllInboundSplinePositionsSortedFast() {
        // Rebuild when there is no cache yet or when not playing, since in edit mode Start may not
        // have run and the node's parameters can change between calls.
        if (_inboundPositions == null || !Application.isPlaying) {
            _inboundPositions = GetAllInboundSplinePositions().ToSortedList(SplinePositionUtils.Compare);
        }

        return _inboundPositions;
    }

    public List<SplinePosition> GetAllOutboundSplinePositionsSortedFast() {
        if (_outboundPositions == null || !Application.isPlaying) {
            _outboundPositions = GetAllOutboundSplinePositions().ToSortedList(SplinePositionUtils.Compare);
        }

        return _outboundPositions;
    }

    public void OnDestroy() { }

    /// <summary>
    /// Goes through every controller known to SplineNetworkManager and has only those approaching
    /// this node recompute their current period.
    /// </summary>
    public void UpdateControllersOnSpline() {
        foreach (var controller in SplineNetworkManager.GetAllControllers()) {
            if (controller.IsApproachingNode(splineNode)) {
                controller.RecalculateCurrentPeriod();
            }
        }
    }

    public SplinePosition GetInboundPositionOnSpline(Spline spline) {
        var positions = GetAllInboundSplinePositionsSortedFast();
        // This is a linear scan; with no inbound entry on the spline it returns undefined, and
        // GetOffsetOnSpline then reads the offset of that undefined value.
        for (var i = 0; i < positions.Count; i++) {
            if (positions[i].spline == spline) {
                return positions[i];
            }
        }

        return SplinePosition.undefined;
    }

    public SplinePosition GetOutboundPositionOnSpline(Spline spline) {
        var positions = GetAllOutboundSplinePositionsSortedFast();
        for (var i = 0; i < positions.Count; i++) {
            if (positions[i].spline == spline) {
                return positions[i];
            }
        }

        return SplinePosition.undefined;
    }

    public virtual IEnumerable<Spline> AllSplines() {
        return splineNode.Parameters.Keys;
    }

    public virtual IEnumerable<SplinePosition> GetAllInboundSplinePositions() {
        var parameters = splineNode.Parameters;
        foreach (var kvp in parameters) {
            if (kvp.Key == null) continue;
            // A parameter above 0 means the spline reaches the node after its start, so travel
            // along it arrives here; at 0, only a closing spline arrives, by wrapping round to
            // param 1.
            if (kvp.Value.PosInSpline > 0) {
                // Follow the spline towards the node
                yield return SplinePosition.WithParam(kvp.Key, kvp.Value.PosInSpline);
            }
            else if (kvp.Key.autoClose) {
                // Follow the spline as it loops
                yield return SplinePosition.WithParam(kvp.Key, 1);
            }
        }
    }

    public virtual IEnumerable<SplinePosition> GetAllOutboundSplinePositions() {
        var parameters = splineNode.Parameters;
        foreach (var kvp in parameters) {
            if (kvp.Key == null) continue;
            // Below 1 there is spline left past the node to leave along; a node at exactly 1 gives
            // no exit, even on a closing spline.
            if (kvp.Value.PosInSpline < 1) {
                // Follow any spline that exits the node
                yield return SplinePosition.WithParam(kvp.Key, kvp.Value.PosInSpline);
            }
        }
    }
}
