/*
 * Each frame enables a behaviour only while the chosen clock lies inside an inclusive window,
 * running from a sync point's stage time to that time plus duration.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnableBehaviourBetweenTimes : MonoBehaviour
{
	public StageTimeHoldSyncPoint startTime;

	public float duration;

	public TimeType timeType;

	public Behaviour componentToEnable;

	private void Update()
	{
		if (startTime != null)
		{
			float start = startTime.CalculateStageTime();
			float end = start + duration;
			float time = TimeTypeUtils.GetTime(timeType);
			componentToEnable.enabled = start <= time && time <= end;
		}
	}
}
