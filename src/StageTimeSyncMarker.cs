/*
 * Spline object that marks a stage time: the time at its spline position for a watched controller
 * plus timeOffset, or a baked value when it is static. A shared flag guards against reentry: while
 * a calculation is running, SafeGetStageTimeOfMarker returns the last calculated value instead of
 * computing again. Changing IsStatic outside such a calculation bakes the current time first.
 */
using UnityEngine;
using System;

public class StageTimeSyncMarker : SplineObject
{
    public const float GIZMO_HEIGHT = 0.66f;
    public const float GIZMO_WIDTH = 0.1f;

    public bool IsStatic
    {
        get { return staticMarker; }
        set
        {
            if(staticMarker != value)
            {
                // Bakes before switching, so turning static on freezes the value current at that
                // moment.
                if(!isCheckingStageTime)
                    bakedStageTime = GetStageTimeOfMarker();
                staticMarker = value;
            }
        }
    }

    [SerializeField]
    [ShowToggleAsButton("Static/Baked (Good :)", "CURRENTLY OFF (You should probably turn this on)", "IsStatic")]
    private bool staticMarker;

    [ConstInEditor]
    public float bakedStageTime;
    
    public CharacterIdentifier watchCharacter;
    public float timeOffset;

    [NonSerialized]
    private float calculatedStageTime = -1;

    public float SafeGetStageTimeOfMarker()
    {
        if(staticMarker)
            return bakedStageTime;
        if (!isCheckingStageTime)
        {
            // The lock sets the shared flag and clears it in Dispose, which using runs even if the
            // calculation throws.
            using (new DisposableCheckStageTimeLock())
            {
                calculatedStageTime = GetStageTimeOfMarker();
            }
            return calculatedStageTime;
        }
        return calculatedStageTime;
    }

    private float GetStageTimeOfMarker()
    {
        StageTimeObjectController controller = GetController();
        if (controller != null)
        {
            return GetStageTime(controller);
        }
        return -1;
    }

    public StageTimeObjectController GetController()
    {
        // Jumper and Unknown resolve through the spline network; other identifiers use the
        // StageTimeObjectController above the character, or null when there is no character.
        if(watchCharacter == CharacterIdentifier.Jumper || watchCharacter == CharacterIdentifier.Unknown)
        {
            return SplineNetworkManager.GetFirstControllerOnSpline(spline, watchCharacter);
        }
        else
        {
            //grab spline movement assigned to character for constant calculation
            Character otherCharacter = Character.Get(watchCharacter);
            if(otherCharacter != null)
            {
                //grab controller for character
                StageTimeObjectController controllerForSpline = otherCharacter.GetComponentInParent<StageTimeObjectController>();

                return controllerForSpline;
            }
        }
        return null;
    }

    public class DisposableCheckStageTimeLock : IDisposable
    {
        public DisposableCheckStageTimeLock()
        {
            isCheckingStageTime = true;
        }

        public void Dispose()
        {
            isCheckingStageTime = false;
        }
    }

    /// <summary>
    /// Static, so one calculation in progress makes every non-static marker return its cached
    /// value.
    /// </summary>
    public static bool isCheckingStageTime { get; set; }

    private float InternalGetStageTimeForController(StageTimeObjectController controller)
    {
        //just get the time at spline position
        return controller.CalculateStageTimeAtSplinePosition(splinePosition);
    }

    private float GetStageTime(StageTimeObjectController controller)
    {
        float finalStageTime = this.InternalGetStageTimeForController(controller);
        // Negative results and float.MaxValue become -1; a time of 4.2 with an offset of 0.5 gives
        // 4.7.
        if (0 <= finalStageTime && finalStageTime < float.MaxValue)
        {
            return finalStageTime + timeOffset;
        }
        return -1;
    }
}
