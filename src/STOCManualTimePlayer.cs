/*
 * Each frame, advances manualTime by the chosen clock's delta times playSpeed before applying it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(StageTimeObjectController))]
public class STOCManualTimePlayer : STOCManualTime
{
	public TimeType updateOnTime = TimeType.RealTime;
	public float playSpeed = 1.0f;

	public override void Update()
	{
		manualTime += updateOnTime.GetDeltaTime() * playSpeed;
		base.Update();
	}
}
