/*
 * Runs a glitch mode in which a controller from GardenInputManager drives alternate time while the
 * camera's AltTime and AltFocus priority layers blend in and out. BeginGlitchTime sets the static
 * IsActive flag, pushes that controller and blocks ALT_TIME input, then starts a camera blend-in
 * that unblocks input when it completes. ExitGlitchTime pops the controller and lets
 * OnDisabledGlitchTime handlers pick a target glitch time, then blends the camera out and lerps
 * glitch time toward that target. The two coroutine handles are the shared state: each new blend
 * stops the previous one of its kind first, and OnDestroy stops both.
 */
using System.Collections;
using UnityEngine;

public class AltTimeManager : MonoBehaviour, IEditModeBehaviour
{
    /// <summary>
    /// Blend shape and timing for one glitch session; Default sets only the two curves and leaves
    /// both durations at zero.
    /// </summary>
    [System.Serializable]
    public struct GlitchTimeBlendingSettings
    {
        [CompactInEditor("Camera Blend In & Out", "cameraIn", "cameraOut")]
        public AnimationCurve cameraIn;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public AnimationCurve cameraOut;

        [CompactInEditor("Blend Duration In & Out", "blendInTime", "blendOutTime")]
        public float blendInTime;

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        public float blendOutTime;

        public static GlitchTimeBlendingSettings Default()
        {
            return new GlitchTimeBlendingSettings()
            {
                cameraIn = AnimationCurveUtils.EaseIn,
                cameraOut = AnimationCurveUtils.EaseOutDown
            };
        }
    }

    /// <summary>
    /// Picks customGlitchSettings when overrideGlobalSettings is set, otherwise the
    /// GlobalCameraControllerSettings asset's values. Callers read it once per blend, so a whole
    /// blend uses one set.
    /// </summary>
    public GlitchTimeBlendingSettings glitchSettings
    {
        get
        {
            if (overrideGlobalSettings)
                return customGlitchSettings;

            return SingletonScriptableObject<GlobalCameraControllerSettings>.instance.glitchSettings;
        }
    }

    public float endOfTimePushback = 0.1f;

    public float maxGlitchTime = 1200f;

    public static bool IsActive { get; set; }
    /// <summary>
    /// Handlers receive the glitch time at exit and may rewrite fudgeToTime. With several handlers,
    /// each one sees the value left by the handler before it, because the ref points at a single
    /// variable.
    /// </summary>
    public delegate void OnEndedGlitchTimeDelegate(float endedAtTime, ref float fudgeToTime);

    public static event System.Action OnEnabledGlitchTime;

    public static event OnEndedGlitchTimeDelegate OnDisabledGlitchTime;

    [TimeSlider(TimeType.AltTime_Glitch)]
    public float glitchTimeStart;

    [TimeDisplay, ConstInEditor]
    public float glitchTimeEndBlock;

    public bool overrideGlobalSettings;

    [DisabledProperty("overrideGlobalSettings")]
    public AltTimeManager.GlitchTimeBlendingSettings customGlitchSettings;

    private Coroutine cameraCoroutine;
    private Coroutine timeFudgeCoroutine;
    /// <summary>
    /// True from BeginGlitchTime until the blend-in finishes. It lets DoBlendOutCoroutine release
    /// the ALT_TIME block when the blend-in was stopped before its callback ran.
    /// </summary>
    private bool blendInInputBlocked;
    private void StopCameraCoroutine()
    {
        if (cameraCoroutine != null)
        {
            StopCoroutine(cameraCoroutine);
            cameraCoroutine = null;
        }
    }

    private void StopTimeFudgeCoroutine()
    {
        if (timeFudgeCoroutine != null)
        {
            StopCoroutine(timeFudgeCoroutine);

            // Just in case it was dangling
            if (SingletonMonoBehaviour<StageTimeManager>.HasInstance())
                SingletonMonoBehaviour<StageTimeManager>.instance.time[StageTimeControllerPriority.AltTime].Tick(0);

            timeFudgeCoroutine = null;
        }
    }

    public void Start()
    {
        // Blocks glitch time at both ends: a backward block at 0 and a forward block at
        // glitchTimeEndBlock + endOfTimePushback (e.g. 30 + 0.1 = 30.1), each given
        // endOfTimePushback as its last argument.
        SingletonMonoBehaviour<StageTimeBlockers>.instance.CreateTimeBlock(TimeType.AltTime_Glitch, Direction.Backwards, 0f, endOfTimePushback);
        SingletonMonoBehaviour<StageTimeBlockers>.instance.CreateTimeBlock(TimeType.AltTime_Glitch, Direction.Forwards, glitchTimeEndBlock + endOfTimePushback, endOfTimePushback);

        // Resets both priority layers to 0 so the camera starts outside glitch mode.
        if (SingletonMonoBehaviour<CameraController>.instance != null)
        {
            SingletonMonoBehaviour<CameraController>.instance.priorities[CameraPriorityLayer.AltTime] = 0f;
            SingletonMonoBehaviour<CameraController>.instance.priorities[CameraPriorityLayer.AltFocus] = 0f;
        }
        IsActive = false;
    }

    public void OnDestroy()
    {
        StopCameraCoroutine();
        StopTimeFudgeCoroutine();
        IsActive = false;
    }

    // begin...
    public void BeginGlitchTime(System.Action OnFinished = null)
    {
        AltTimeManager.IsActive = true;
        SingletonMonoBehaviour<StageTimeManager>.instance.PushGlitchController(GardenInputManager.instance);
        GardenInputManager.instance.BlockInput(InputManager.BlockReason.ALT_TIME);
        blendInInputBlocked = true;

        // Runs only if the blend-in coroutine reaches its end. Clearing the flag first stops a
        // second unblock when ExitGlitchTime follows.
        System.Action OnFinishedWrapped = () => {
            blendInInputBlocked = false;
            GardenInputManager.instance.UnblockInput(InputManager.BlockReason.ALT_TIME);
            OnFinished.CallSafe();
        };

        var glitchSettings = this.glitchSettings;

        // Cancels any blend-out that is still moving glitch time, so it cannot overwrite time that
        // the pushed controller now drives.
        StopTimeFudgeCoroutine();

        StopCameraCoroutine();
        cameraCoroutine = StartCoroutine(BlendCameraCoroutine(glitchSettings.cameraIn, glitchSettings.blendInTime, OnFinishedWrapped));
        // Fire it off after anything else can override the situation
        OnEnabledGlitchTime.CallSafe();
    }

    // exit
    public void ExitGlitchTime()
    {
        AltTimeManager.IsActive = false;
        SingletonMonoBehaviour<StageTimeManager>.instance.PopGlitchController(GardenInputManager.instance);
        // fudged starts equal to the current glitch time, so with no handlers the blend-out lerps
        // toward the value it already has.
        var glitchTime = StageTimeManager.GetTime(TimeType.AltTime_Glitch);
        var fudged = glitchTime;
        OnDisabledGlitchTime?.Invoke(glitchTime, ref fudged);
        DoBlendOutCoroutine(fudged);
    }

    private void DoBlendOutCoroutine(float blendGlitchTime)
    {
        var glitchSettings = this.glitchSettings;

        // camera
        StopCameraCoroutine();
        // Stopping the camera coroutine above drops the blend-in's OnFinishedWrapped, so the input
        // block it would have released is released here instead.
        if (blendInInputBlocked)
        {
            blendInInputBlocked = false;
            GardenInputManager.instance.UnblockInput(InputManager.BlockReason.ALT_TIME);
        }
        cameraCoroutine = StartCoroutine(BlendCameraCoroutine(glitchSettings.cameraOut, glitchSettings.blendOutTime));

        // time
        StopTimeFudgeCoroutine();
        // Uses blendOutTime for the time blend as well, so the camera and glitch time settle
        // together.
        timeFudgeCoroutine = StartCoroutine(BlendGlitchTimeCoroutine(blendGlitchTime, glitchSettings.blendOutTime));
    }

    /// <summary>
    /// Lerps linearly from the glitch time read on the first step to targetTime, writing through
    /// the AltTime-priority controller each frame.
    /// </summary>
    private IEnumerator BlendGlitchTimeCoroutine(float targetTime, float duration)
    {
        var currTime = StageTimeManager.GetTime(TimeType.AltTime_Glitch);
        var timer = 0f;
        // With a duration of 0 the loop is skipped and time is set straight to the target below.
        while (timer < duration)
        {
            timer += Time.deltaTime;
            var ratio = Mathf.Clamp01(timer / duration);
            var newTime = Mathf.Lerp(currTime, targetTime, ratio);

            SingletonMonoBehaviour<StageTimeManager>.instance.time[StageTimeControllerPriority.AltTime].SetTime(newTime);
            yield return null;
        }
        // Makes the final value exactly targetTime, then ticks with 0 and clears the handle so
        // that StopTimeFudgeCoroutine sees nothing running.
        SingletonMonoBehaviour<StageTimeManager>.instance.time[StageTimeControllerPriority.AltTime].SetTime(targetTime);
        SingletonMonoBehaviour<StageTimeManager>.instance.time[StageTimeControllerPriority.AltTime].Tick(0);
        timeFudgeCoroutine = null;
    }

    /// <summary>
    /// Drives the AltTime and AltFocus camera priorities with the same curve value. For example,
    /// duration 0.5 with 0.2 s frames gives ratios 0.4, 0.8, then 1 (0.6 clamped).
    /// </summary>
    private IEnumerator BlendCameraCoroutine(AnimationCurve cameraCurve, float duration, System.Action OnFinished = null)
    {
        var time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            var ratio = Mathf.Clamp01(time / duration);
            SingletonMonoBehaviour<CameraController>.instance.priorities[CameraPriorityLayer.AltTime] = cameraCurve.Evaluate(ratio);
            SingletonMonoBehaviour<CameraController>.instance.priorities[CameraPriorityLayer.AltFocus] = cameraCurve.Evaluate(ratio);
            yield return null;
        }
        // OnFinished runs only when the loop completes; a coroutine stopped through
        // StopCameraCoroutine never calls it.
        OnFinished.CallSafe();
        cameraCoroutine = null;
    }
}
