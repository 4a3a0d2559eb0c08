/*
 * Moves its own transform to the point that a LookAtIK solver should look at, and sets that
 * solver's weight. Other objects register weighted targets by key through AssignTarget, for
 * example LookAtSplineControl on every frame. Each Update takes the weighted mean of those targets
 * and, when their total weight is below 1, blends in a point ahead on the controller's spline. The
 * solver's weight comes from the larger of splineWeight and the target weight, reduced by
 * animationWeight.
 */
using System.Collections.Generic;
using System;

using RootMotion.FinalIK;

using UnityEngine;

[ExecuteInEditMode]
public class CharacterLookAhead : MonoBehaviour {
    [DefaultParent(PropertyFlags.DISABLED)]
    public StageTimeObjectController controller;
    public LookAtIK lookAtIKSolver;
    public float animationWeight;
    [Range(0f, 3f)]
    public float lookAheadHeight = 1f;
    [Range(0.5f, 10f)]
    public float sampleDistance;
    /// <summary>
    /// How far in front of the splines generated gaze position are the character meant to look.
    /// </summary>
    [ConstInEditor]
    public float forwardsOffset = 0.33f;
    /// <summary>
    /// How much do look-at splines affect the final gaze direction?
    /// </summary>
    [Range(0f, 1f)]
    public float splineWeight = 0.4f;
    public bool enableGizmoDrawing = true;
    public Color gizmoColour = GameObjectUtils.WithAlpha(Color.cyan, 0.26f);

    [NonSerialized]
    private List<TargetLookAt> targetLookAts = new List<TargetLookAt>();
    private class TargetLookAt {
        public UnityEngine.Object key;
        public Transform tx;
        public float weight;

        public TargetLookAt(UnityEngine.Object key, Transform target, float weight) {
            this.key = key;
            this.tx = target;
            this.weight = weight;
        }
    }

    /// <summary>
    /// Keys are matched with UnityEngine.Object equality. A positive weight adds a target or
    /// updates it; zero or less removes it, and does nothing if the key is not present.
    /// </summary>
    public void AssignTarget(UnityEngine.Object key, Transform target, float weight) {
        int targIndex = -1;
        for(int i = 0; i < targetLookAts.Count; i++) {
            if(targetLookAts[i].key == key) {
                targIndex = i;
                break;
            }
        }

        if(weight > 0) {
            if(targIndex < 0) {
                TargetLookAt trg = new TargetLookAt(key, target, weight);
                targetLookAts.Add(trg);
            } else {
                targetLookAts[targIndex].tx = target;
                targetLookAts[targIndex].weight = weight;
            }
        } else if(targIndex >= 0) {
            targetLookAts.RemoveAt(targIndex);
        }
    }

    void Start () {
        if(controller == null) {
            controller = GameObjectUtils.FindComponentInParentHeirarchy<StageTimeObjectController>(this);
        }
    }

    void Update () {
        float totalWeight = 0;
        Vector3 targetPosition = Vector3.zero;
        // This keeps a running weighted mean. For example, A (weight 1) at x=0 sets the position
        // to 0, then B (weight 3) at x=4 lerps by 3/4 to x=3, which is (1·0 + 3·4)/4.
        foreach(TargetLookAt tlk in targetLookAts) {
            if(tlk.weight > 0) {
                totalWeight += tlk.weight;
                float blendRatio = tlk.weight / totalWeight;
                targetPosition = Vector3.Lerp(targetPosition, tlk.tx.position, blendRatio);
            }
        }

        // The weight missing from 1 goes to the spline point. A total of 0.25 means 75% spline
        // point, while a total of 1 or more ignores the spline.
        if(totalWeight < 1 && controller != null) {
            targetPosition = Vector3.Lerp(GetFutureSplinePosition(), targetPosition, totalWeight);
        }

        transform.position = targetPosition;
        // For example, splineWeight 0.4, totalWeight 0.2 and animationWeight 0.5 give max 0.4 ×
        // 0.5 = 0.2.
        lookAtIKSolver.solver.IKPositionWeight = (Mathf.Clamp01(Mathf.Max(splineWeight, totalWeight)) * (1f - animationWeight));
	}

    private Vector3 GetFutureSplinePosition() {
        // The spline is sampled sampleDistance ahead. The point is then raised by lookAheadHeight
        // and pushed forward along the yaw-only rotation by forwardsOffset.
        SplinePosition p = controller.GetPositionAheadDistance(sampleDistance);
        Vector3 forwardsOffset = (p.GetRotation(AxisMask.Y) * Vector3.forward) * this.forwardsOffset;
        Vector3 finalPositionOffset = (Vector3.up * lookAheadHeight) + forwardsOffset;
        return p.GetPosition() + finalPositionOffset;
    }

    private void OnDrawGizmos() {
        if(enableGizmoDrawing && controller != null && lookAtIKSolver != null) {
            Gizmos.color = gizmoColour;
            Gizmos.DrawLine(lookAtIKSolver.solver.head.transform.position, transform.position);

            // Draws a squashed wire sphere and a narrow one around the gaze point, plus a faint
            // solid core.
            Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(1f, 0.41666666f, 1f));
            Gizmos.DrawWireSphere(Vector3.zero, 0.3f);

            Gizmos.matrix = transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(0.4f, 1f, 0.4f));
            Gizmos.DrawWireSphere(Vector3.zero, 0.125f);

            Gizmos.color = GameObjectUtils.WithAlpha(gizmoColour, 3f / 255);
            Gizmos.DrawSphere(Vector3.zero, 0.125f);
        }
    }
}
