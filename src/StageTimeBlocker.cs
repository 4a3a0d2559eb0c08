/*
 * A spline object that, on activation and deactivation, notifies each controller found on its
 * spline and then raises a static event for any other listeners.
 */
using System;
using UnityEngine;

public class StageTimeBlocker : ControllerActivatedSplineObject {
    public float blockTime = 0.2f;

    public Direction blockDirection;

    public float stageTimeOffset;

    public static event Action<StageTimeBlocker> StaticOnActivated;
    public static event Action<StageTimeBlocker> StaticOnDeactivated;

    public override void PlayMode_Update() {
        base.PlayMode_Update();
    }

    /// <summary>
    /// Controllers on the spline are told before StaticOnActivated fires, and the same order holds
    /// for deactivation.
    /// </summary>
    protected override void Activated() {
        foreach (var controller in SplineNetworkManager.GetControllersOnSpline(this.spline)) {
            controller.OnStageTimeBlockerActivated(this);
        }
        StaticOnActivated.CallSafe(this);
    }

    protected override void Deactivated() {
        foreach (var controller in SplineNetworkManager.GetControllersOnSpline(this.spline)) {
            controller.OnStageTimeBlockerDeactivated(this);
        }
        StaticOnDeactivated.CallSafe(this);
    }
}
