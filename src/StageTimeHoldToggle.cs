/*
 * Runs in edit and play mode, and each frame writes either the normal or the infinite idle
 * duration into one action of a StageTimeHold when the stored value differs. It then updates the
 * hold's controller and tells listeners the new duration and the other setting.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections.Generic;

[ExecuteInEditMode]
public class StageTimeHoldToggle : MonoBehaviour
{
    public delegate void OnModifiedHoldDelegate(bool infinite, float newDuration, float oldDuration);

    [DefaultSelf(PropertyFlags.DISABLED)]
    public StageTimeHold holdPoint;
    /// <summary>
    /// -1, or any index outside actionData, turns the update off.
    /// </summary>
    public int whichActionIndex = -1;

    [DisabledProperty("infinite", DisabledFlags.INVERSE)]
    public float normalIdleDuration;
    public float infiniteIdleDuration = 360.0f;
    public bool infinite;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private OnModifiedHoldDelegate mo = null;

    public event OnModifiedHoldDelegate OnModifiedStageTimeHold
    {
        add { mo = (OnModifiedHoldDelegate)Delegate.Combine(mo, value); }
        remove { mo = (OnModifiedHoldDelegate)Delegate.Remove(mo, value); }
    }

    public float GetCurrentDuration()
    {
        return (infinite ? infiniteIdleDuration : normalIdleDuration);
    }

    private void Update()
    {
        if(holdPoint != null && whichActionIndex >= 0 && whichActionIndex < holdPoint.actionData.Length)
        {
            float newTime = (infinite ? infiniteIdleDuration : normalIdleDuration);
            // The approximate compare keeps float noise from causing a rewrite every frame.
            if(!Mathf.Approximately(holdPoint.actionData[whichActionIndex].duration, newTime))
            {
                holdPoint.actionData[whichActionIndex].duration = newTime;
                // Only outside play mode is a landing point's own idleDuration kept in step.
                if (!Application.isPlaying && holdPoint is SplineJumpLandingPoint)
                {
                    (holdPoint as SplineJumpLandingPoint).idleDuration = newTime;
                }
                holdPoint.UpdateController();
                if(mo != null)
                    mo(infinite, newTime, (infinite ? normalIdleDuration : infiniteIdleDuration));
            }
        }
    }
}
