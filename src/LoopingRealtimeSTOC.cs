using System;
using UnityEngine;

/// <summary>
/// While activated, drives its controller's clock round a loop of loopDuration seconds in real
/// time, whatever stage time does; deactivated, the controller holds where the loop left it.
/// </summary>
[RequireComponent(typeof(StageTimeObjectController))]
public class LoopingRealtimeSTOC : SimpleActivatedGameObject
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public StageTimeObjectController controller;

    public float loopDuration = 1f;

    [NonSerialized]
    private float loopTime;

    private void Update()
    {
        if (isActivated)
        {
            loopTime += TimeType.RealTime.GetDeltaTime();
            // Example: a 4s loop at 4.5s wraps to 0.5s.
            if (loopDuration > 0f)
            {
                loopTime %= loopDuration;
            }
            controller.ForceSetTime(loopTime);
        }
    }
}
