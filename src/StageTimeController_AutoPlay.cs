/// <summary>
/// Advances stage time by Time.deltaTime × speed each frame, so a negative speed plays backwards.
/// It pops itself from StageTimeManager when the target reaches either limit, where the target is
/// clamped, or as soon as InputManager reports input beginning. The constructor subscribes Cancel
/// to that static event, and CleanUp must run to unsubscribe it.
/// </summary>
public class StageTimeController_AutoPlay : IStageTimeController
{
    public bool isFocused { get; set; }

    private float speed;

    public StageTimeController_AutoPlay(float speed)
    {
        this.speed = speed;
        InputManager.OnInputBegin += Cancel;
    }

    public float GetTargetStageTime(TimeType timetype, float currentStageTime, FloatRange stageTimeLimits)
    {
        var targetStageTime = currentStageTime + UnityEngine.Time.deltaTime * speed;
        if (stageTimeLimits.from >= targetStageTime)
        {
            targetStageTime = stageTimeLimits.from;
            Cancel();
        }
        else if (stageTimeLimits.to <= targetStageTime)
        {
            targetStageTime = stageTimeLimits.to;
            Cancel();
        }

        return targetStageTime;
    }

    public void Cancel()
    {
        SingletonMonoBehaviour<StageTimeManager>.instance.PopTimeController();
    }

    public void CleanUp()
    {
        InputManager.OnInputBegin -= Cancel;
    }

    public void OnPostUpdate(float currentStageTime) { }
}
