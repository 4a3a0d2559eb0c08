/*
 * Each frame, picks one of five configured states by priority and writes its start time, time type
 * and animation index into a state animator. Alternate time overrides everything and uses the
 * glitch time type. Next comes the hold trigger being active. A missing or inactive active trigger
 * then selects the pre-active state, and otherwise the current act chooses between the two active
 * states.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PlaygroundAnimatorToggle : MonoBehaviour
{
    [Serializable]
    public struct StateData
    {
        public StageTimeSyncMarker startTime;
        public float timeOffset;
        public int animationIndex;

        /// <summary>
        /// Adds the offset to the marker's stage time, clamped to at least zero; with no marker the
        /// result is the offset alone. For example, a marker at 12 with offset 1.5 gives 13.5, and
        /// a marker returning -1 with offset 2 gives 2.
        /// </summary>
        public float GetTime()
        {
            float initTime = 0;

            if(startTime != null)
                initTime = Mathf.Max(0f, startTime.SafeGetStageTimeOfMarker());

            return initTime + timeOffset;
        }
    }

    public SimpleStageTimeStateAnimator stateAnimator;

    public GameObject activeGameObjectTrigger;
    public GameObject holdObjectTrigger;

    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
    public PlaygroundAnimatorToggle.StateData preActiveState;
    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
    public PlaygroundAnimatorToggle.StateData holdState;
    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
    public PlaygroundAnimatorToggle.StateData act1ActiveState;
    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
    public PlaygroundAnimatorToggle.StateData act2ActiveState;
    [CompactStruct(50, LabelTypes.AmbiguousOnly)]
    public PlaygroundAnimatorToggle.StateData glitchState;

    void Update()
    {
        if (AltTimeManager.IsActive)
        {
            Apply(glitchState, TimeType.AltTime_Glitch);
        }
        else if (holdObjectTrigger != null && holdObjectTrigger.activeInHierarchy)
        {
            Apply(holdState);
        }
        else if (activeGameObjectTrigger == null || !activeGameObjectTrigger.activeInHierarchy)
        {
            Apply(preActiveState);
        }
        else if (ActManager.instance.currentAct == Act.Act1)
        {
            Apply(act1ActiveState);
        }
        else
        {
            Apply(act2ActiveState);
        }
    }

    /// <summary>
    /// Does nothing when no animator is assigned; every state except the glitch one uses stage
    /// time.
    /// </summary>
    void Apply(PlaygroundAnimatorToggle.StateData state, TimeType timeType = TimeType.StageTime)
    {
        if (stateAnimator != null)
        {
            stateAnimator.StartTime = state.GetTime();
            stateAnimator.timeType = timeType;
            stateAnimator.playingState = state.animationIndex;
        }
    }
}
