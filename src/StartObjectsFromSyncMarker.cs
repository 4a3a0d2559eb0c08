/*
 * Computes a stage time each frame from a hold sync point, or else from a sync marker plus an
 * offset. It pushes that time to a list of starters, each of which adds its own offset before
 * setting a start time.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class StartObjectsFromSyncMarker : MonoBehaviour
{
	[Serializable]
	public struct Starter
	{
		[InterfaceObjectReference(typeof(IConfigurableStartTime))]
		public Component starter;
		public float offset;
		public void SetTime(float time)
		{
			// Components that do not implement the interface are skipped without any message.
			if (starter != null && starter is IConfigurableStartTime)
			{
				(starter as IConfigurableStartTime).StartTime = time + offset;
			}
		}
	}

	public StageTimeHoldSyncPoint syncPoint;

    [DisabledProperty("syncPoint.controller", DisabledFlags.INVERSE)]
	public StageTimeSyncMarker syncMarker;
	[DisabledProperty("syncPoint.controller", DisabledFlags.INVERSE_AND_HIDE)]
	public float timeOffset;

    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
	public Starter[] starters;
    
    /// <summary>
    /// Disabling stops Update from overwriting the times again. Each starter's start time then
    /// becomes 999999 plus its offset; for example, an offset of 2 gives 1000001.
    /// </summary>
    public void DisableAndCancelStartTimes()
    {
        this.enabled = false;
        SetTime(999999f);
    }

    public void Update()
    {
        if (syncPoint != null && syncPoint.controller != null && syncPoint.hold != null)
        {
            float stageTime = syncPoint.CalculateStageTime();
            if (stageTime >= 0f)
            {
                SetTime(stageTime);
            }
		}
		else if (syncMarker != null)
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
        foreach (Starter starter in starters)
        {
            starter.SetTime(time);
        }
    }
}
