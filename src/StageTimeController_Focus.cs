/*
 * Holds stage time still while a focus camera override sits on the Focus layer, blending its power
 * by cameraBlendCurve over data.pauseTime seconds of real time. After that the override is popped
 * and this controller pops itself. FOCUS input is blocked in the constructor and released in
 * CleanUp, which also fires OnFinished.
 */
using System;
using UnityEngine;

public class StageTimeController_Focus : IStageTimeController
{
    public bool isFocused { get; set; }
    public System.Action OnFinished;
    public string overrideName = "STFocus";

    private GlobalCameraControllerSettings.FocusCameraSettings data;
    LetterboxHelper letterbox;
    private float playTime;

    public StageTimeController_Focus(GlobalCameraControllerSettings.FocusCameraSettings data, Action OnFinished)
    {
        this.data = data;
        this.OnFinished = OnFinished;

        SingletonMonoBehaviour<InputManager>.instance.BlockInput(InputManager.BlockReason.FOCUS);
        // Applies the focus settings additively only when the camera has base settings and
        // applyAdditively is set; otherwise they replace the active shot's settings.
        var sot = CreateCameraData(data.focusCamera.baseSettings != null ? data.applyAdditively : false);
        SingletonMonoBehaviour<CameraController>.instance.PushCameraOverride(CameraPriorityLayer.Focus,overrideName, sot);
    }

    private CameraShot.SnapShot CreateCameraData(bool additive)
    {
        if(additive)
        {
            var previousShot = SingletonMonoBehaviour<CameraController>.instance.GetActiveCameraShot();
            return previousShot.ApplyCameraSettingsDelta(data.focusCamera);
        }
        else
        {
            return SingletonMonoBehaviour<CameraController>.instance.GetActiveCameraShot().WithCameraSettings(data.focusCamera.CameraSettings);
        }
    }

    public float GetTargetStageTime(TimeType timeType, float currentStageTime, FloatRange stageTimeLimits)
    {
        // Uses the RealTime delta so the pause advances even though this controller hands back
        // stage time unchanged.
        var realDelta = StageTimeManager.GetDeltaTime(TimeType.RealTime);

        playTime += realDelta;

        if(playTime < data.pauseTime)
        {
            // playTime / pauseTime stays in [0, 1) here; on the frame it reaches pauseTime,
            // control goes to Finish instead.
            var ratio = data.cameraBlendCurve.Evaluate(playTime / data.pauseTime);
            SingletonMonoBehaviour<CameraController>.instance.SetOverridePower(overrideName, ratio);
        }
        else
        {
            Finish();
        }

        return currentStageTime;
    }

    public void Finish()
    {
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
        SingletonMonoBehaviour<InputManager>.instance.UnblockInput(InputManager.BlockReason.FOCUS);
        OnFinished.CallSafe();
    }

    public void OnPostUpdate(float currentStageTime) { 
        
    }
}
