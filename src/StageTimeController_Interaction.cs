/*
 * Runs a three-phase stage-time excursion. Entering moves stage time forward from its starting
 * value by up to animationDuration along inCurve over realDuration seconds, Active holds it at the
 * peak for pauseDuration, and Leaving follows outCurve over another realDuration before the
 * controller finishes. A Focus-layer camera override is pushed at construction, and its power runs
 * through cameraBlendCurve from 0 to 0.5 while entering and from 0.5 to 1 while leaving. Static
 * events announce the start, each post-update, the phase changes and the finish;
 * StageTimeInteractionListener subscribes to three of them to mirror progress.
 */
using System;
using UnityEngine;

public class StageTimeController_Interaction : IStageTimeController
{
    public bool isFocused { get; set; }
    private System.Action OnFinished;
    private StageTimeInteractionSettings data;
    public string overrideName = "STInteraction";

    public static event System.Action<StageTimeController_Interaction> OnInteractionStarted;
    public static event System.Action<StageTimeController_Interaction> OnInteractionUpdated;
    public static event System.Action<StageTimeController_Interaction> OnInteractionBecameActive;
    public static event System.Action<StageTimeController_Interaction> OnInteractionEndedActive;
    public static event System.Action<StageTimeController_Interaction> OnInteractionFinished;

    public bool OverrideAmplifyColour()
    {
        return data.amplifyColorTexureOverride != null;
    }

    public Texture GetAmplifyColourTexture()
    {
        return data.amplifyColorTexureOverride;
    }

    /// <summary>
    /// playTime restarts at each phase, so this curve is sampled over the current phase only, not
    /// the whole interaction.
    /// </summary>
    public float GetAmplifyColourStrength()
    {
        var ratio = this.playTime / data.realDuration;
        return data.amplifyColorPower.Evaluate(ratio);
    }

    [System.Serializable]
    public class StageTimeInteractionSettings
    {
        public GlobalCameraControllerSettings.FocusCameraSettings cameraData;
        public Texture amplifyColorTexureOverride;
        public AnimationCurve amplifyColorPower;

        [CompactInEditor("In & Out curves", "inCurve", "outCurve")]
        public AnimationCurve inCurve   = AnimationCurveUtils.EaseIn;

        [SerializeField, UnityEngine.HideInInspector]
        public AnimationCurve outCurve  = AnimationCurveUtils.EaseOutDown;

        public float animSpeedMultiplier = 1f;
        public float pauseDuration = 0.2f;
        public float animationDuration = 1f;

        /// <summary>
        /// Curves are copied as references, so the copy shares the same AnimationCurve objects with
        /// other.
        /// </summary>
        public StageTimeInteractionSettings(StageTimeInteractionSettings other)
        {
            this.inCurve = other.inCurve;
            this.outCurve = other.outCurve;
            this.animSpeedMultiplier = other.animSpeedMultiplier;
            this.pauseDuration = other.pauseDuration;
            this.animationDuration = other.animationDuration;
            this.letterboxCurve = other.letterboxCurve;
            this.cameraData = other.cameraData;
            amplifyColorTexureOverride = other.amplifyColorTexureOverride;
            amplifyColorPower = other.amplifyColorPower;
        }

        [Header("Camera")]
        public AnimationCurve letterboxCurve = AnimationCurve.Linear(0f,0f,1f,0f);

        /// <summary>
        /// Real seconds each moving phase lasts: animationDuration / animSpeedMultiplier (e.g. 1 /
        /// 2 = 0.5), or 0 when the multiplier is zero or negative.
        /// </summary>
        public float realDuration
        {
            get
            {
                return animSpeedMultiplier > 0f ? animationDuration * (1f / animSpeedMultiplier) : 0f;
            }
        }
    }

    public StageTimeController_Interaction(StageTimeInteractionSettings data, System.Action OnFinished)
    {
        this.data = data;
        this.OnFinished = OnFinished;

        playTime = 0f;
        // Every interaction starts in Entering with its clock at zero. stageTimeBegin is the base
        // that all phase outputs are offset from.
        activeState = State.Entering;

        stageTimeBegin = TimeTypeUtils.GetTime(TimeType.StageTime);

        // Blocks under the CINEMATIC reason, which CleanUp releases.
        SingletonMonoBehaviour<InputManager>.instance.BlockInput(InputManager.BlockReason.CINEMATIC);

        var sot = CreateCameraData(data.cameraData.focusCamera.baseSettings != null ? data.cameraData.applyAdditively : false);
        SingletonMonoBehaviour<CameraController>.instance.PushCameraOverride(CameraPriorityLayer.Focus, overrideName, sot);
    
        OnInteractionStarted.CallSafe(this);
    }

    private CameraShot.SnapShot CreateCameraData(bool additive)
    {
        if(additive)
        {
            var previousShot = SingletonMonoBehaviour<CameraController>.instance.GetActiveCameraShot();
            return previousShot.ApplyCameraSettingsDelta(data.cameraData.focusCamera);
        }
        else
        {
            return SingletonMonoBehaviour<CameraController>.instance.GetActiveCameraShot().WithCameraSettings(data.cameraData.focusCamera.CameraSettings);
        }
    }

    private enum State
    {
        Entering,
        Active,
        Leaving
    }
    
    private State activeState;

    public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits)
    {
        switch(activeState)
        {
            case State.Entering:
                return ProcessEnteringTime(Time.deltaTime);
            case State.Active:
                return ProcessActiveTime(Time.deltaTime);
            case State.Leaving:
                return ProcessLeavingTime(Time.deltaTime);
        }

        // Not reached while activeState holds one of the three enum values.
        Debug.LogErrorFormat("BAD");
        return currentStageTime;
    }

    private float playTime;
    private float stageTimeBegin;

    /// <summary>
    /// For example, animationDuration 1 with multiplier 2 gives realDuration 0.5. At playTime 0.25
    /// the ratio is 0.5, which returns stageTimeBegin + 1 × inCurve(0.5) and sets camera power to
    /// cameraBlendCurve(0.25).
    /// </summary>
    private float ProcessEnteringTime(float deltaTime)
    {
        playTime += deltaTime;
        if(playTime > data.realDuration)
        {
            // On the frame the phase ends, the clock restarts and Active is processed with zero
            // delta, so that frame still returns the Active value.
            playTime = 0f;
            activeState = State.Active;
            OnInteractionBecameActive.CallSafe(this);
            return ProcessActiveTime(0f);
        }

        var ratio = playTime / data.realDuration;

        SetCameraPower(Mathf.Lerp(0.0f, 0.5f, ratio));

        return stageTimeBegin + data.animationDuration * data.inCurve.Evaluate(ratio);
    }
    private float ProcessActiveTime(float deltaTime)
    {
        playTime += deltaTime;
        // pauseDuration is counted in Time.deltaTime seconds and is not divided by
        // animSpeedMultiplier.
        if(playTime > data.pauseDuration)
        {
            playTime = 0f;
            activeState = State.Leaving;
            OnInteractionEndedActive.CallSafe(this);
            return ProcessLeavingTime(0f);
        }
        return stageTimeBegin + data.animationDuration;
    }
    private float ProcessLeavingTime(float deltaTime)
    {
        playTime += deltaTime;
        // Past the end, Finish pops this controller and stage time returns to stageTimeBegin.
        if(playTime > data.realDuration)
        {
            Finish();
            return stageTimeBegin;
        }

        var ratio = playTime / data.realDuration;

        SetCameraPower(Mathf.Lerp(0.5f, 1.0f, ratio));

        return stageTimeBegin + data.animationDuration * data.outCurve.Evaluate(ratio);
    }

    /// <summary>
    /// Adds the completed phases to the current phase clock. For example, realDuration 0.5 and
    /// pauseDuration 0.2 while Leaving at playTime 0.1 give 0.8 of a 1.2 total, so GetPlayRatio
    /// returns about 0.67.
    /// </summary>
    public float GetTimeElapsed()
    {
        switch(activeState)
        {
            case State.Active:
                return data.realDuration + playTime;
            case State.Leaving:
                return data.realDuration + data.pauseDuration + playTime;
        }

        return playTime;
    }

    public float GetTotalPlayTime()
    {
        return data.realDuration + data.pauseDuration + data.realDuration;
    }

    public float GetPlayRatio()
    {
        return GetTimeElapsed() / GetTotalPlayTime();
    }

    // Gets the stagetime ratio (if stage time is 0 - 10, this will return a ratio of that + the offset applied)
    public float GetStageTimeRatio()
    {
        switch(activeState)
        {
            case State.Active:
                return 1f;
            case State.Leaving:
                return data.outCurve.Evaluate(playTime / data.realDuration);
        }

        return data.inCurve.Evaluate(playTime / data.realDuration);
    }

    /// <summary>
    /// Converts the curve ratio into stage seconds past stageTimeBegin, matching the offset that
    /// GetTargetStageTime applies in each phase.
    /// </summary>
    public float GetStageTimeOffset()
    {
        return data.animationDuration * GetStageTimeRatio();
    }

    private float CalculateStageTime(float ratio)
    {
        return stageTimeBegin + data.realDuration * ratio;
    }

    /// <summary>
    /// Maps a 0–1 progress through cameraBlendCurve and applies the result to this controller's
    /// named override.
    /// </summary>
    private void SetCameraPower(float ratio)
    {
        var power = data.cameraData.cameraBlendCurve.Evaluate(ratio);
        SingletonMonoBehaviour<CameraController>.instance.SetOverridePower(overrideName, power);
    }

    /// <summary>
    /// The camera override is popped first. Without a StageTimeManager, CleanUp is called directly
    /// to release input and fire the callbacks.
    /// </summary>
    public void Finish()
    {
        // remove the override
        SingletonMonoBehaviour<CameraController>.instance.PopCameraOverride(overrideName);
        if (SingletonMonoBehaviour<StageTimeManager>.instance != null)
        {
            SingletonMonoBehaviour<StageTimeManager>.instance.PopTimeController();
        }
        else
        {
            CleanUp();
        }
    }

    public void CleanUp()
    {
        // OnInteractionFinished fires before the caller's OnFinished.
        SingletonMonoBehaviour<InputManager>.instance.UnblockInput(InputManager.BlockReason.CINEMATIC);
        OnInteractionFinished.CallSafe(this);
        OnFinished.CallSafe();
    }

    public void OnPostUpdate(float currentStageTime)
    {
        OnInteractionUpdated.CallSafe(this);
    }
}

/// <summary>
/// Mirrors the latest interaction's play ratio, stage-time ratio and offset from the static events,
/// and resets them to zero on finish. The static events keep it referenced and updated until
/// Dispose unsubscribes it.
/// </summary>
public class StageTimeInteractionListener : System.IDisposable
{
    public float completion;
    public float timeRatio;
    public float timeOffset;

    public StageTimeInteractionListener()
    {
        StageTimeController_Interaction.OnInteractionStarted  += HandleOnInteractionStarted;
        StageTimeController_Interaction.OnInteractionUpdated += HandleOnInteractionUpdated;
        StageTimeController_Interaction.OnInteractionFinished += HandleOnInteractionFinished;
    }

    /// <summary>
    /// Right after OnInteractionStarted the play ratio is 0, so this stays false until the first
    /// update moves the clock.
    /// </summary>
    public bool IsActive()
    {
        return completion > 0f;
    }

    public void Dispose()
    {
        StageTimeController_Interaction.OnInteractionStarted  -= HandleOnInteractionStarted;
        StageTimeController_Interaction.OnInteractionUpdated -= HandleOnInteractionUpdated;
        StageTimeController_Interaction.OnInteractionFinished -= HandleOnInteractionFinished;
    }

    private void HandleOnInteractionStarted(StageTimeController_Interaction interaction)
    {
        completion = interaction.GetPlayRatio();
        timeRatio = interaction.GetStageTimeRatio();
        timeOffset = interaction.GetStageTimeOffset();
    }
    private void HandleOnInteractionUpdated(StageTimeController_Interaction interaction)
    {
        completion = interaction.GetPlayRatio();
        timeRatio = interaction.GetStageTimeRatio();
        timeOffset = interaction.GetStageTimeOffset();
    }
    private void HandleOnInteractionFinished(StageTimeController_Interaction interaction)
    {
        completion = 0;
        timeRatio = 0f;
        timeOffset = 0f;
    }
}
