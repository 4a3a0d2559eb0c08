/*
 * Computes a stage time each frame, from a hold sync point or else from a sync marker plus an
 * offset. It writes that time as the start time of every IConfigurableStartTime component on the
 * target's GameObject. The sync point wins whenever its controller and hold are both set.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class StartAnimationFromSyncMarker : MonoBehaviour
{
    public StageTimeHoldSyncPoint syncPoint;

    [DisabledProperty("syncPoint.controller", DisabledFlags.INVERSE)]
    public StageTimeSyncMarker syncMarker;

    [DisabledProperty("syncPoint.controller", DisabledFlags.INVERSE_AND_HIDE)]
	public float timeOffset;
    [InterfaceObjectReference(typeof(IConfigurableStartTime))]
	public Component setStartTime;

    [System.NonSerialized]
    List<IConfigurableStartTime> configurableStartTimes = new List<IConfigurableStartTime>();

    public void Update()
    {
        if (syncPoint != null && syncPoint.controller != null && syncPoint.hold != null)
        {
            float stageTime = syncPoint.CalculateStageTime();
            // A negative sync-point time leaves the previous start time in place. The marker
            // branch requires a strictly positive time, so a marker at exactly zero is also
            // ignored.
            if (stageTime >= 0f)
            {
                SetTime(stageTime);
			}
		}
		else if (syncMarker != null && setStartTime != null)
        {
			float stageTime = syncMarker.SafeGetStageTimeOfMarker();
            if(stageTime > 0)
            {
                SetTime(stageTime + timeOffset);
            }
		}
    }

    void SetTime(float time)
    {
        if (setStartTime != null)
        {
            // Gathers every implementing component on the target's GameObject, not only the
            // referenced one, and logs an error each frame when there are none.
            setStartTime.GetComponents(configurableStartTimes);
            if(configurableStartTimes.Count == 0)
            {
                Debug.LogErrorFormat(setStartTime, "{0} is not IConfigurableStartTime", setStartTime.name);
            }
            foreach (IConfigurableStartTime configurable in configurableStartTimes)
            {
                configurable.StartTime = time;
            }
        }
    }
}
