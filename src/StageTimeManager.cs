/*
 * Holds the current value and last delta of every TimeType in an array indexed by the enum and
 * advances them once per PlayMode_Update. Stage time is driven by one pushed controller or, when
 * none is pushed, the default controller; a glitch controller, when set, drives glitch time
 * instead while stage time stands still. Global time advances by the absolute stage delta, and
 * game time is the sum of stage and glitch time. Both shader slots share one GlobalShaderTime.
 * Limits for controllers come from StageTimeBlockers, which PlayMode_Initialise adds if absent.
 */
using UnityEngine;

public class StageTimeManager : SingletonMonoBehaviour<StageTimeManager>, IPlayModeBehaviour, IEditModeBehaviour
{
    /// <summary>
    /// At most one pushed controller; while set it overrides defaultController, which stays
    /// registered.
    /// </summary>
    IStageTimeController controller;
    IStageTimeController defaultController;

    IStageTimeController glitchTimeController;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public AltTimeManager glitchManager;

    [TimeSlider(TimeType.StageTime)]
    public float stageTimeStart = 0f;

    public GlobalShaderTime shaderTime = new GlobalShaderTime("_SceneTime", 0.03f);
    public GlobalShaderTime shaderTimeAlt = new GlobalShaderTime(TimeType.AltTime_Glitch, label:"_GlitchTime", timeSpeed:0f);

    /// <summary>
    /// Entries used before PlayMode_Initialise replaces several slots; the two GlobalShaderTime
    /// entries have a null label, so UpdateTime on them would publish no shader global.
    /// </summary>
    [System.NonSerialized]
    public ConcreteTimeData[] time = {
        new ConcreteTimeData(),
        new ConcreteTimeData(),
        new GlobalShaderTime(null, 0.03f),
        new GlobalShaderTime(null, 0.03f),
        new ConcreteTimeData(),
        new ConcreteTimeData(),
        new ConcreteTimeData(),
        new ConcreteTimeData(),
    };

    private float smoothingTime {
        get { return SingletonScriptableObject<GlobalGameSettings>.instance.timeSmoothing; }
    }

    public static void SetTime(TimeType timeType, float time) {
        instance.time[(int)timeType].SetTime(time);
    }

    /// <summary>
    /// Without an instance, callers get a fresh zero time instead of null in play and edit mode
    /// alike, so reads do not need the manager to exist.
    /// </summary>
    public static TimeData Get(TimeType timeType) {
        if (instance != null) {
            return instance.time[(int)timeType];
        } else {
            if (Application.isPlaying) {
                return new ConcreteTimeData();
            } else {
                return EditorGet(timeType);
            }
        }
    }

    public static float GetTime(TimeType timeType) {
        return Get(timeType).time;
    }

    public static float GetDeltaTime(TimeType timeType) {
        return Get(timeType).deltaTime;
    }

    StageTimeInteractionListener stageTimeInteractionListener;
    public bool IsStageTimeInteractionActive() {
        return stageTimeInteractionListener.IsActive();
    }
    public float GetStageTimeInteractionCompletion() {
        return stageTimeInteractionListener.completion;
    }
    public float GetStageTimeInteractionTimeRatio() {
        return stageTimeInteractionListener.timeRatio;
    }

    protected override void Awake() {
        base.Awake();
        this.stageTimeInteractionListener = new StageTimeInteractionListener();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        this.stageTimeInteractionListener = null;
    }

    IStageTimeController activeController {
        get {
            return controller ?? defaultController;
        }
    }

    public void PlayMode_Initialise() {
        if (StageTimeBlockers.instance == null) {
            this.gameObject.AddComponent<StageTimeBlockers>();
        }

        time[(int)TimeType.StageTime] = new ConcreteTimeData(stageTimeStart, 0f);
        time[(int)TimeType.GlobalTime] = new ConcreteTimeData(stageTimeStart, 0f);

        shaderTime.SetTime(stageTimeStart, 0f);
        // Both shader slots hold the same object, so either one reads the shader time that follows
        // shaderTime.matchTime.
        time[(int)TimeType.ShaderTimeStageTimeScaled] = shaderTime;
        time[(int)TimeType.ShaderTimeFrameTimeScaled] = shaderTime;

        if (glitchManager != null) {
            this.time[(int)TimeType.AltTime_Glitch] = new ConcreteTimeData(glitchManager.glitchTimeStart, 0f);
        } else {
            this.time[(int)TimeType.AltTime_Glitch] = new ConcreteTimeData();
        }

        // Starts the alt shader time at the current value of the slot it follows, which has to be
        // set above first.
        shaderTimeAlt.SetTime(time[(int)shaderTimeAlt.matchTime].time, 0f);
        time[(int)TimeType.AltTime_GameTime].SetCombined(time[(int)TimeType.StageTime],  time[(int)TimeType.AltTime_Glitch]);
    }

    public void PlayMode_Link() {
    }

    public void PlayMode_Update() {
        var activeController = this.controller ?? this.defaultController;

        // A TrailerInputManager controller drives real time alone; stage and global time are not
        // ticked in that case, so their deltas stay from an earlier frame.
        if (activeController is TrailerInputManager) {
            var realTime = time[(int)TimeType.RealTime];
            var t = activeController.GetTargetStageTime(TimeType.RealTime, realTime.time, GetStageTimeLimits(TimeType.RealTime));
            realTime.SetTime(t);
        } else {
            // A glitch controller takes priority: glitch time moves and stage time ticks with zero
            // delta, so it stands still.
            if (glitchTimeController != null) {
                var glitchTime = time[(int)TimeType.AltTime_Glitch];
                var t = glitchTimeController.GetTargetStageTime(TimeType.AltTime_Glitch, glitchTime.time, GetStageTimeLimits(TimeType.AltTime_Glitch));
                glitchTime.SetTime(t);
                time[(int)TimeType.StageTime].Tick(0f);
            } else if (activeController != null) {
                var stageTime = time[(int)TimeType.StageTime];
                var t = activeController.GetTargetStageTime(TimeType.StageTime, stageTime.time, GetStageTimeLimits(TimeType.StageTime));
                stageTime.SetTime(t);
                // Global time counts total movement, e.g. rewinding stage time by 0.5 still adds
                // 0.5 here.
                time[(int)TimeType.GlobalTime].Tick(Mathf.Abs(stageTime.deltaTime));

                // Called after the new time is stored, so a controller such as
                // StageTimeController_Lerp can see it reached its target and pop itself.
                activeController.OnPostUpdate(stageTime.time);
            } else {
                time[(int)TimeType.StageTime].Tick(0f);
                time[(int)TimeType.GlobalTime].Tick(0f);
            }

            time[(int)TimeType.RealTime].Tick(Time.deltaTime);
        }

        // Runs after stage and glitch time are set, so each shader time follows this frame's delta
        // of its matchTime slot.
        shaderTime.UpdateTime(this.time[(int)shaderTime.matchTime].deltaTime);
        shaderTimeAlt.UpdateTime(this.time[(int)shaderTimeAlt.matchTime].deltaTime);

        time[(int)TimeType.ShaderTimeStageTimeScaled] = shaderTime;
        time[(int)TimeType.ShaderTimeFrameTimeScaled] = shaderTime;

        // Recomputed every frame from stage and glitch time, e.g. stage 10 and glitch 2 give 12,
        // with deltas summed the same way.
        time[(int)TimeType.AltTime_GameTime].SetCombined(time[(int)TimeType.StageTime],  time[(int)TimeType.AltTime_Glitch]);
    }

    public void BeginAutoPlayback(float speed) {
        PushTimeController(new StageTimeController_AutoPlay(speed));
    }

    /// <summary>
    /// Acts only when the pushed controller is an autoplay controller; a default controller of that
    /// type is left running.
    /// </summary>
    public void CancelAutoPlayback() {
        var autoPlay = this.controller as StageTimeController_AutoPlay;
        if (autoPlay != null) {
            autoPlay.Cancel();
        }
    }

    public FloatRange GetStageTimeLimits(TimeType timeType) {
        return StageTimeBlockers.instance.GetHardLimits(timeType);
    }

    /// <summary>
    /// The new default takes focus only when no pushed controller is set; it must not be null.
    /// </summary>
    public void SetDefaultTimeController(IStageTimeController newController) {
        this.defaultController = newController;

        if (controller == null) {
            defaultController.isFocused = true;
        } else {
            defaultController.isFocused = false;
        }
    }

    public void PushGlitchController(IStageTimeController newController) {
        this.glitchTimeController = newController;
        glitchTimeController.isFocused = true;
    }

    /// <summary>
    /// Clears the current glitch controller, unfocusing it unless it is also the active stage time
    /// controller.
    /// </summary>
    public void PopGlitchController(IStageTimeController controller) {
        if (this.activeController != glitchTimeController) {
            glitchTimeController.isFocused = false;
        }
        glitchTimeController = null;
    }

    /// <summary>
    /// Any earlier pushed controller is popped and cleaned up first, so at most one is pushed at a
    /// time.
    /// </summary>
    public void PushTimeController(IStageTimeController newController) {
        PopTimeController();

        controller = newController;
        controller.isFocused = true;
    }

    /// <summary>
    /// A pushed controller of another type gives null; there is no fallback to the default
    /// controller.
    /// </summary>
    public T GetActiveTimeController<T>() where T : class {
        if (controller != null) {
            return controller as T;
        } else {
            return defaultController as T;
        }
    }

    /// <summary>
    /// With a pushed controller, unfocuses and cleans it up and then refocuses the default; with
    /// none, the default loses focus instead.
    /// </summary>
    public void PopTimeController() {
        if (controller != null) {
            var lastController = controller;
            controller = null;
            lastController.isFocused = false;
            lastController.CleanUp();

            if (defaultController != null) {
                defaultController.isFocused = true;
            }
        } else if (defaultController != null) {
            defaultController.isFocused = false;
        }
    }

    public static TimeData EditorGet(TimeType timeType) {
        if (StageTimeManager.instance == null) {
            return new ConcreteTimeData();
        }
        return StageTimeManager.instance.time[(int)timeType];
    }
}
