/*
 * Defines an inspector attribute that names a sync property, a time property and more property
 * names with layout options, plus a serializable sync point that resolves a stage time from a
 * stage direction, an action index and an offset. The controller is looked up lazily when none is
 * assigned. CalculateStageTime first asks the direction for its last calculated time and, when
 * that is negative, falls back to walking period pointers on the legacy path; -1 means no time
 * could be found.
 */
using UnityEngine;
using System;


#region Attributes
[AttributeUsage(AttributeTargets.All)]
public class StageTimeHoldSyncPointKeyFrameAttribute : PropertyAttribute
{
    /// <summary>
    /// Stores the arguments as given; othersPerItemWidth defaults to 100 and labels to false.
    /// </summary>
    public StageTimeHoldSyncPointKeyFrameAttribute(string syncName, string timeName, float othersPerItemWidth = 100, bool labels = false, params string[] otherAttributes)
    {
        this.syncProp = syncName;
        this.timeProp = timeName;
        this.others = otherAttributes;
        this.labels = labels;
        this.othersPerItemWidth = othersPerItemWidth;
    }

    public string syncProp { get; private set; }

    public string timeProp { get; private set; }

    public string[] others { get; private set; }

    public float othersPerItemWidth { get; private set; }

    public bool labels { get; private set; }
}
#endregion

[System.Serializable]
public class StageTimeHoldSyncPoint
{
    public StageTimeObjectController controller;
    public StageTimeDirection hold;
    public int actionIndex;
    public float offset;

    public StageTimeObjectController GetController()
    {
        FindController();
        return controller;
    }

    /// <summary>
    /// An assigned controller is kept. A single whitelisted character that is the default
    /// identifier or Frendt gives that character's controller; any other whitelist gives the first
    /// controller on the direction's spline.
    /// </summary>
    public void FindController()
    {
        if(controller == null)
        {
            if(hold != null)
            {
                if(hold.whiteList.Length == 1)
                {
                    if(hold.whiteList[0] == default(CharacterIdentifier) || hold.whiteList[0] == CharacterIdentifier.Frendt)
                    {
                        controller = Character.Get(hold.whiteList[0]).controller;
                    }
                    else
                    {
                        controller = SplineNetworkManager.GetFirstControllerOnSpline(hold.spline, CharacterIdentifier.Unknown);
                    }
                }
                else
                {
                    controller = SplineNetworkManager.GetFirstControllerOnSpline(hold.spline, CharacterIdentifier.Unknown);
                }
            }
        }
    }

    public bool HasTimePassed()
    {
        // Doesn't resolve the controller itself, so it must already be set, for example by an
        // earlier GetController call.
        return controller.GetVirtualTime() > CalculateStageTime();
    }

    public float CalculateStageTime()
    {
        if(controller == null)
        {
            FindController();
        }

        if (controller != null && hold != null)
        {
            float time = hold.GetLastCalculatedTime(controller, actionIndex);
            // A negative time from the direction selects the legacy period walk.
            if(time < 0)
            {
                return CalculateStageTime_LEGACY();
            }
            return time + offset;
        }
        return -1;
    }

    /// <summary>
    /// Unlike CalculateStageTime, this neither resolves the controller nor falls back to the legacy
    /// path; a missing controller, a missing direction or a negative time gives -1.
    /// </summary>
    public float CalculateStageTimeAllowFailure()
    {
        if (controller != null && hold != null)
        {
            float time = hold.GetLastCalculatedTime(controller, actionIndex);
            if(time >= 0)
            {
                return time + offset;
            }
        }
        return -1;
    }

    public PeriodPointer GetPointer_LEGACY()
    {
        if(hold != null && controller != null)
        {
            PeriodPointer pointer = controller.GetPeriodForStageDirection(hold);
            if(pointer.IsValid())
            {
                int currentPeriod = hold.GetPeriodIndex(pointer);
                int maxIterations = 1;
                int requestedActionIndex = actionIndex;
                // Shifts the index by one and caps the walk: for a StageTimeHold with 3 actions,
                // index 0 becomes 1 with cap 5; a LocomotionTransition caps at 2 and a
                // CustomLocomotionDirection at 5; other directions keep the index with cap 1.
                if(hold is StageTimeHold)
                {
                    maxIterations = (hold as StageTimeHold).actionData.Length + 2;
                    requestedActionIndex++;
                }
                else if(hold is LocomotionTransition)
                {
                    requestedActionIndex++;
                    maxIterations++;
                }
                else if(hold is CustomLocomotionDirection)
                {
                    maxIterations = 5;
                    requestedActionIndex++;
                }
                requestedActionIndex = Mathf.Clamp(requestedActionIndex, 0, maxIterations);
                if(requestedActionIndex < currentPeriod)
                {
                    //go to previous period
                    while(requestedActionIndex < currentPeriod && pointer.HasPrevious())
                    {
                        pointer = pointer.Previous;
                        currentPeriod--;
                    }
                    return pointer;
                }
                //then go to action periods
                while (requestedActionIndex > currentPeriod && pointer.IsValid())
                {
                    if (pointer.HasNext())
                    {
                        pointer = pointer.Next;
                    }
                    else
                    {
                        pointer = pointer.GenerateNext();
                    }
                    currentPeriod++;
                }
                return pointer;
            }
        }

        // An invalid default pointer, which CalculateStageTime_LEGACY turns into -1.
        return default(PeriodPointer);
    }

    public float CalculateStageTime_LEGACY()
    {
        PeriodPointer pointer = GetPointer_LEGACY();
        //okay now at the correct current period
        if(pointer.IsValid())
        {
            StageTimePeriod period = pointer.Current;
            // The start time of the period found, plus the offset.
            return period.initial.time + offset;
        }
        return -1;
    }
}
