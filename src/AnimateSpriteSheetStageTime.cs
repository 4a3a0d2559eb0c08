using UnityEngine;

[ExecuteInEditMode]
public class AnimateSpriteSheetStageTime : AnimateSpriteSheet
{
	[TimeDisplay]
	public float startTime;
	
	public float FramesPerSecond = 10.0f;

	// Set it in Editor. Don't change this value in code.
	public TimeType timeType = TimeType.RealTime;

	private void Update()
	{
		// Sets the time before the base class's LateUpdate reads it in the same frame.
		// FramesPerSecond is separate from the framesPerSecond that the base class uses.
		currentTime = StageTimeManager.GetTime(timeType) - startTime;
	}
}
