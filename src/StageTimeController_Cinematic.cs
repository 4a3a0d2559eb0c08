/*
 * Plays stage time from its value at construction to data.endTime over |endTime − start| / speed
 * seconds, shaped by the smoothing curve and held at the start for the delay. CINEMATIC input
 * stays blocked from the constructor until CleanUp, which also fires OnFinished. OnPostUpdate
 * calls Finish once playTime passes the duration.
 */
using System;
using UnityEngine;

public class StageTimeController_Cinematic : IStageTimeController
{
    [System.Serializable]
    public struct CinematicData
    {
        public bool doLetterbox;
        public float delay;
        public float speed;

        public static CinematicData Default
        {
            get { 
                return new CinematicData()
                {
                    doLetterbox = true,
                    speed       = 1f,
                };
            }
        }

        [TimeDisplay]
        public float endTime;
        public AnimationCurve smoothing;
    }

    public bool isFocused { get; set;}
    public System.Action OnFinished;

    private CinematicData data;
    private float startTime;
    private float playTime;

    public StageTimeController_Cinematic(CinematicData data, Action OnFinished)
    {
        this.startTime = TimeTypeUtils.GetTime(TimeType.StageTime);
        this.data = data;
        this.OnFinished = OnFinished;

        // Starting at minus the delay keeps the Clamp01 ratio at 0 until the delay has passed; a
        // delay of 1 holds the start for one second.
        this.playTime = -data.delay;

        var diff = Mathf.Abs(data.endTime - startTime);

        Debug.LogFormat("StageTimeController_Cinematic({0}, {1}, {2})",
            startTime, 
            data.endTime,
            diff);

        SingletonMonoBehaviour<InputManager>.instance.BlockInput(InputManager.BlockReason.CINEMATIC);
    }

    public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits)
    {
        var diff = Mathf.Abs(data.endTime - startTime);
        // For example, start 10, endTime 4 and speed 2 give diff 6 and a duration of 3 s, and the
        // negative sign below moves time from 10 down to 4.
        var duration = diff / data.speed;
        playTime += Time.deltaTime * InputManager.EditorHackTimeSpeed;

        var stageTimeDelta = diff * data.smoothing.Evaluate(Mathf.Clamp01(playTime / duration));
        // Caps the offset in case the smoothing curve rises above 1.
        if(stageTimeDelta >= diff)
        {
            stageTimeDelta = diff;
        }
    
        return (startTime + stageTimeDelta * Mathf.Sign(data.endTime - startTime));
    }

    public void OnPostUpdate(float currentStageTime)
    {
        var diff = Mathf.Abs(data.endTime - startTime);
        var duration = diff / data.speed;
        if(playTime > duration)
        {
            Finish();
        }
    }

    public void Finish()
    {
        // Without a StageTimeManager nothing pops this controller, so input is unblocked and
        // OnFinished is called directly.
        if (SingletonMonoBehaviour<StageTimeManager>.instance != null)
        {
            SingletonMonoBehaviour<StageTimeManager>.instance.PopTimeController();
        }
        else
        {
            SingletonMonoBehaviour<InputManager>.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);
            OnFinished.CallSafe();
        }
    }

    public void CleanUp()
    {
        SingletonMonoBehaviour<InputManager>.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);
        OnFinished.CallSafe();
    }
}
