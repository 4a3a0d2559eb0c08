/*
 * A component that registers itself as the default stage time controller at Start and moves stage
 * time at a constant speed per second.
 */
using UnityEngine;

public class StageTimeSpeedControl : MonoBehaviour, IStageTimeController {
    public float speed;

    public bool isFocused {
        get;
        set;
    }

    void Start() {
        StageTimeManager.instance.SetDefaultTimeController(this);
    }

    /// <summary>
    /// Stage time limits are not applied.
    /// </summary>
    public float GetTargetStageTime(TimeType timetype, float currentStageTime, FloatRange stageTimeLimits) {
        return currentStageTime + Time.deltaTime * speed;
    }

    public void Cancel() {
    }

    public void CleanUp() {
    }

    public void OnPostUpdate(float currentStageTime) {
    }
}
