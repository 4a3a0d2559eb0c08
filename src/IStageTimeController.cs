//callbacks to be called before time processed by object that calls GetTargetStageTime
public delegate void ProcessTimeCallback(TimeType type, ref float stageTime);

/// <summary>
/// While active, the manager calls GetTargetStageTime and then OnPostUpdate each frame. CleanUp is
/// called when the controller is popped.
/// </summary>
public interface IStageTimeController {
	bool isFocused { get; set; }
	float GetTargetStageTime(TimeType type, float currentStageTime, FloatRange stageTimeLimits);
	void CleanUp();

	void OnPostUpdate(float currentStageTime);
}
