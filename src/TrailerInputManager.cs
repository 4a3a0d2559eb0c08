/*
 * Becomes the default stage time controller on play-mode initialisation. Each frame, move-time
 * input advances stage time at a rate scaled from inputSpeedUp. With no input, stage time advances
 * at playbackSpeed. The result is clamped to the limits, and events fire when input control starts
 * or ends.
 */
using UnityEngine;

public class TrailerInputManager : InputManager, IStageTimeController
{
	private bool wasAutoPlay;

	[SerializeField]
	private float playbackSpeed = 1f;

	[SerializeField]
	private FloatRange inputSpeedUp = new FloatRange(-5f, 5f);

	public static TrailerInputManager instance => SingletonMonoBehaviour<InputManager>.instance as TrailerInputManager;

	public static event System.Action<float> OnStageTimeManuallyChanged;

	public static event System.Action<float> OnStageTimeStartManualControl;

	public override void PlayMode_Initialise()
	{
		base.PlayMode_Initialise();
		SingletonMonoBehaviour<StageTimeManager>.instance.SetDefaultTimeController(this);
	}

	public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits)
	{
		float moveTimeInput = SingletonMonoBehaviour<RewiredInput>.instance.GetMoveTimeInput() * InputManager.EditorHackTimeSpeed;
		// Negative input uses the range's lower end: input -0.5 with the range from -5 to 5 gives
		// 0.5 × -5 = -2.5 seconds per second.
		float timeSpeed = Mathf.Abs(moveTimeInput) * ((!(moveTimeInput < 0f)) ? inputSpeedUp.to : inputSpeedUp.from);
		// isAutoPlay is true when there is no meaningful input, meaning auto-play.
		bool isAutoPlay = MathUtils.Almost(timeSpeed, 0f, 1E-05f);
		if (isAutoPlay)
		{
			timeSpeed = playbackSpeed;
		}
		float newStageTime = stageTimeLimits.ClampValue(currentStageTime + timeSpeed * Time.deltaTime);
		// wasAutoPlay starts false, so the first frame without input also raises
		// OnStageTimeManuallyChanged.
		if (isAutoPlay && !wasAutoPlay)
		{
			EventExtensions.CallSafe(TrailerInputManager.OnStageTimeManuallyChanged, newStageTime);
		}
		else if (!isAutoPlay && wasAutoPlay)
		{
			EventExtensions.CallSafe(TrailerInputManager.OnStageTimeStartManualControl, newStageTime);
		}
		// The stored flag lets the next call detect a change between auto-play and manual control.
		wasAutoPlay = isAutoPlay;
		return newStageTime;
	}

	public void CleanUp()
	{
	}

	public void OnPostUpdate(float currentStageTime)
	{
	}
}
