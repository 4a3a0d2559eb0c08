/*
 * Each frame, this runs the trigger's realtime check against every controller in listToTest, in
 * array order.
 */
using UnityEngine;

public class RealtimeVolumeTriggerTest : MonoBehaviour
{
	private void Update()
	{
		foreach (StageTimeObjectController controller in this.listToTest)
		{
			this.trigger.RunRealtimeCheck(controller);
		}
	}

	[DefaultSelf]
	public CharacterTriggerObject trigger;

	public StageTimeObjectController[] listToTest;
}
