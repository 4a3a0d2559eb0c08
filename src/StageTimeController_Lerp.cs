/*
 * A pushed stage time controller that moves stage time toward a target at speed units per second.
 * Any input beginning cancels it by popping the manager's pushed controller. Once the target is
 * reached it pops itself and runs the callback. CleanUp, which the manager calls on pop, drops the
 * input subscription.
 */
using System;
using Rewired;
using UnityEngine;

public class StageTimeController_Lerp : IStageTimeController {
    float target;
    Action callback;
    float speed = 1f;

    public StageTimeController_Lerp(float targetStageTime, float speed, Action callback) {
        this.target = targetStageTime;
        this.speed = speed;
        this.callback = callback;
        InputManager.OnInputBegin += this.Cancel;
    }

    public bool isFocused {
        get;
        set;
    }

    /// <summary>
    /// Returns the target exactly when the remaining gap fits in one step, else steps toward it,
    /// e.g. current 3, target 5, speed 2 and a 0.1 frame give 3.2; the limits are not applied.
    /// </summary>
    public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits) {
        if (IsRemainingDurationSmallerThanChange(currentStageTime)) {
            return target;
        }
        return Mathf.MoveTowards(currentStageTime, target, speed * Time.deltaTime);
    }

    bool IsRemainingDurationSmallerThanChange(float currentStageTime) {
        float remainingDuration = currentStageTime - target;
        if (remainingDuration > 0f) {
            return remainingDuration <= speed * Time.deltaTime;
        } else if (remainingDuration < 0f) {
            return remainingDuration >= speed * Time.deltaTime;
        }
        return true;
    }

    public void Cancel() {
        InputManager.OnInputBegin -= this.Cancel;
        StageTimeManager.instance.PopTimeController();
    }

    public void CleanUp() {
        InputManager.OnInputBegin -= this.Cancel;
    }

    /// <summary>
    /// Cancel runs before the callback, so a controller the callback pushes is not popped by this
    /// Cancel.
    /// </summary>
    public void OnPostUpdate(float currentStageTime) {
        if (Mathf.Approximately(currentStageTime, target)) {
            Cancel();
            callback.CallSafe();
        }
    }
}
