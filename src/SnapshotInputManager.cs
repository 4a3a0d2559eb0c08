/*
 * InputManager subclass that, once initialised, is the default stage time controller. It moves
 * stage time by the smoothed input speed plus a pull back toward the middle of timeLimits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SnapshotInputManager : InputManager, IStageTimeController
{
	#region Game implementation
	public bool pushingBack;
	public float pushbackHoldOffset;
	public FloatRange timeLimits = new FloatRange(0f, 2f);
	public float pushbackSpeed = 1.5f;
	public AnimationCurve pushbackCurve = AnimationCurveUtils.EaseIn;
	public static new SnapshotInputManager instance
	{
		get
		{
			return InputManager.instance as SnapshotInputManager;
		}
	}

	public override void PlayMode_Initialise()
	{
		base.PlayMode_Initialise();
		StageTimeManager.instance.SetDefaultTimeController(this);
	}
	
	
	/// <summary>
	/// Maps the next time's position in timeLimits to [-1,1], then pushes against its sign with
	/// strength from pushbackCurve. A param of 0.75 becomes 0.5, giving a force of
	/// -pushbackCurve(0.5) * pushbackSpeed. pushingBack is set when the force exceeds
	/// pushbackHoldOffset, and the result is clamped to timeLimits.
	/// </summary>
	public float GetTargetStageTime(TimeType timetype, float currentStageTime, FloatRange stageTimeLimits)
	{
		float deltaStageTime = currentInputSpeed * Time.deltaTime;
		var baseTotalStageTime = currentStageTime + deltaStageTime;
		float timeAsParam = Mathf.Clamp01(timeLimits.GetParam(baseTotalStageTime));
		
		timeAsParam = timeAsParam * 2 - 1f;
		var sign = Mathf.Sign(timeAsParam);
		var pushbackForce =-sign * pushbackCurve.Evaluate(Mathf.Abs(timeAsParam)) * pushbackSpeed;

		pushingBack = Mathf.Abs(pushbackForce) - pushbackHoldOffset > 0;
		
		
		return timeLimits.ClampValue(baseTotalStageTime + pushbackForce * Time.deltaTime);
	}

	public void CleanUp()
	{
		//ignore
	}

	public void OnPostUpdate(float currentStageTime)
	{
		//ignore
	}

    #endregion
}
