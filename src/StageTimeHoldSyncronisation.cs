/*
 * Makes two holds' waiting actions finish at the same stage time. The sync point reached earlier
 * gets a wait equal to the gap, and the other gets none: A at 4.0 and B at 6.5 give A a wait of
 * 2.5 and B a wait of 0. The times are recalculated when the component starts. They are
 * recalculated again one frame after either controller changes its future path or, for lantern
 * holders, changes elemental state. The two wait durations are always mirrored in the public
 * fields but are written into the holds' action data only while playing.
 */
using UnityEngine;

public class StageTimeHoldSyncronisation : MonoBehaviour, IEditModeBehaviour
{
	public StageTimeHoldSyncPoint waitingAnimationA;
	public StageTimeHoldSyncPoint waitingAnimationB;
	[ConstInEditor]
	public float newAWaitDuration = 0.0f;
	[ConstInEditor]
	public float newBWaitDuration = 0.0f;

	void Start()
	{
		waitingAnimationA.GetController().OnChangedFuturePath += ControllerChangedSpline;
		waitingAnimationB.GetController().OnChangedFuturePath += ControllerChangedSpline;
		if (waitingAnimationA.GetController().IsLanternHolder())
		{
			waitingAnimationA.GetController().GetLanternHolder().OnElementalStateChanged += UpdatNExtFrame;
		}
		if (waitingAnimationB.GetController().IsLanternHolder())
		{
			waitingAnimationB.GetController().GetLanternHolder().OnElementalStateChanged += UpdatNExtFrame;
		}
		// Runs the first calculation within the start frame itself.
		CoroutineRunner.CallbackThisFrame(UpdateSyncTimes);
	}
	public void UpdatNExtFrame()
	{
		CoroutineRunner.CallbackInXFrames(UpdateSyncTimes, 1);
	}

	void ControllerChangedSpline(StageTimeObjectController controller)
	{
		UpdatNExtFrame();
	}
	void UpdateSyncTimes()
	{
		float timeA = waitingAnimationA.CalculateStageTime();
		float timeB = waitingAnimationB.CalculateStageTime();

		// A negative time from either point leaves the last set durations as they are.
		if (timeA < 0 || timeB < 0)
		{
			return;
		}
		StageTimeHold waitingA = waitingAnimationA.hold as StageTimeHold;
		StageTimeHold waitingB = waitingAnimationB.hold as StageTimeHold;
		// Sync point indices are one ahead of actionData indices.
		int waitIndA = waitingAnimationA.actionIndex - 1;// 0 starts when exiting
		int waitIndB = waitingAnimationB.actionIndex - 1;

		if (waitingA != null && waitingB != null &&
			waitingA.actionData.IndexInRange(waitIndA) &&
			waitingB.actionData.IndexInRange(waitIndB) )
		{
			if (timeA < timeB)
			{
				SetDuration(timeB - timeA, 0);
			}
			else
			{
				SetDuration(0, timeA - timeB);
			}
		}
		else
		{
			// If either hold is missing or either index is out of range, both waits are reset to
			// 0.
			SetDuration(0, 0);
		}
	}

	void SetDuration(float waitA, float waitB)
	{
		newAWaitDuration = waitA;
		newBWaitDuration = waitB;
		// In edit mode only the public fields change; the holds' action data stays as authored.
		if (Application.isPlaying)
		{
			StageTimeHold waitingA = waitingAnimationA.hold as StageTimeHold;
			StageTimeHold waitingB = waitingAnimationB.hold as StageTimeHold;
			if (waitingA != null && waitingA.actionData.IndexInRange(waitingAnimationA.actionIndex - 1))
			{
				waitingA.actionData[waitingAnimationA.actionIndex - 1].duration = waitA;
			}
			if (waitingB != null && waitingB.actionData.IndexInRange(waitingAnimationB.actionIndex - 1))
			{
				waitingB.actionData[waitingAnimationB.actionIndex - 1].duration = waitB;
			}
		}
	}
}
