/*
 * Once manualTime passes twice loopDuration, it is pulled back by loopDuration. For example, with
 * 5 a time of 10.2 becomes 5.2.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(StageTimeObjectController))]
public class STOCManualTimePlayerLooped : STOCManualTimePlayer
{
	[ConstInEditor]
	public float loopDuration;

	public override void Update()
	{
		base.Update();
		float overtime = manualTime - 2*loopDuration;
		if ( overtime > 0.0f && loopDuration > 0.0f )
		{
			manualTime = loopDuration + overtime;
		}
	}
}
