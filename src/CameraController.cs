/*
 * Picks the camera shot for every frame and hands it to the game camera from LateUpdate. The shot
 * starts as the stage-time timeline snapshot, or the initial shot when no timeline exists. It is
 * then blended with each priority layer from low to high: first the weighted composite of that
 * layer's shot providers, scaled by the layer weight, then the composite of named overrides on
 * that layer. Enabled delta components then add their settings, and a pending snap removes damping
 * for one frame. The provider list is rebuilt at Start, lazily when empty, and after each scene
 * load or unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraController : SingletonMonoBehaviour<CameraController>, IEditModeBehaviour
{
    /// <summary>
    /// Named shot pushed by code onto one priority layer; its power, changed through
    /// SetOverridePower, sets how strongly it is blended over everything beneath it.
    /// </summary>
    [Serializable]
    public class CameraOverride
    {
        public CameraPriorityLayer layer;
        public string overrideKey;

        public CameraShot.SnapShot shotData;

        [Range(0f, 1f)]
        public float power;
        public override string ToString()
        {
            return string.Format("[CameraOverride {0}:{1}]", overrideKey, power);
        }
    }

    /// <summary>
    /// Per-layer weights read every frame; a layer weight of 0 mutes that layer's shot providers
    /// but not its overrides.
    /// </summary>
    [SerializeField]
    public CameraShotPriorityStack priorities;
    public CameraShot initalCameraShot;
    public bool editorVisualiseInitialCamera;
    public CameraPitchInputController pitchControl;
    public GameCamera gameCamera;


    /// <summary>
    /// Kept in push order, which is also the order GetOverrideSnapshot blends them in.
    /// </summary>
    public List<CameraOverride> overrides = new List<CameraOverride>();

    /// <summary>
    /// Refreshed only by the rescans in Start, WaitOneFrameThenUpdateCameras and
    /// GetActiveCameraShot when the list is empty.
    /// </summary>
    public List<ICameraShotProvider> shotProviders = new List<ICameraShotProvider>();

    [Header("--- Debug:")] public bool enableDrawGizmos = true;

    /// <summary>
    /// Does nothing while no singleton instance exists, so weights set then are not stored.
    /// </summary>
    public static void SetPriorityOfLayer(CameraPriorityLayer layer, float layerWeight)
    {
        if (instance != null)
            instance.priorities[layer] = layerWeight;
    }
    
    public Camera camera { get { return gameCamera.camera; } }
    public Transform cameraPivot { get { return gameCamera.cameraPivot; } }
    public Transform cameraOffset { get { return gameCamera.cameraOffset; } }

    /// <summary>
    /// Averages the overrides on one layer whose power exceeds 0.0001, so freshly pushed ones at
    /// power 0 are ignored. Each new shot is lerped into the running composite by its own power
    /// over the total so far: three overrides of power 0.2 blend with fractions 1, 0.5 and 0.333.
    /// The summed power, here 0.6, is returned for the caller to clamp and may exceed 1. Returns
    /// false when none qualified, leaving compositeShot at its default.
    /// </summary>
    private bool GetOverrideSnapshot(CameraPriorityLayer layer, out CameraShot.SnapShot compositeShot, out float overridePower)
    {
        compositeShot = new CameraShot.SnapShot();
        overridePower = 0f;
        int activeCamCount = 0;
        if (overrides != null && overrides.Count > 0)
        {
            for (int i = 0; i < overrides.Count; i++)
            {
                var oride = overrides[i];
                if (oride.layer != layer)
                    continue;

                if (oride.power > 0.0001f)
                {
                    overridePower += oride.power;
                    if (activeCamCount == 0)
                    {
                        compositeShot = oride.shotData;
                    }
                    else
                    {
                        var blend = Mathf.Clamp01(oride.power / overridePower);
                        compositeShot = CameraShot.SnapShot.Lerp(compositeShot, oride.shotData, blend);
                    }

                    ++activeCamCount;
                }
            }
        }

        return activeCamCount > 0;
    }

    /// <summary>
    /// A stage-time timeline instance takes precedence over the initial shot as the base of the
    /// blend.
    /// </summary>
    private CameraShot.SnapShot GetTimelineCamera()
    {
        var timelineCam = TimelineCameraSnapshots.GetInstance(TimeType.StageTime);
        if (timelineCam != null)
        {
            return timelineCam.GetActiveShotWeight();
        }

        return initalCameraShot.GetSnapshot();
    }

    /// <summary>
    /// Overrides on a layer are applied even when that layer's weight is 0, because only the
    /// provider step is gated by the weight.
    /// </summary>
    public CameraShot.SnapShot GetActiveCameraShot()
    {
        CameraShot.SnapShot activeShot = GetTimelineCamera();

        // An empty list also triggers a rescan when no providers existed at the last scan, so a
        // scene without providers rescans on every call.
        if (shotProviders == null || shotProviders.Count == 0)
        {
            shotProviders = GameObjectUtils.GetAllObjectsOfTypeInAllScenes<ICameraShotProvider>();
        }

        foreach (var priorityLayer in CameraShotPriorityStack.LowToHigh)
        {
            var weight = priorities[priorityLayer];
            if (weight > 0f)
            {
                CameraShot.SnapShot priorityShot;
                float overridePower;
                // The blend amount is the providers' summed weight times the layer weight,
                // clamped: summed weight 1.5 at layer weight 0.4 gives 0.6.
                if (ProcessAllCameraShotProviders(priorityLayer, out priorityShot, out overridePower))
                {
                    // Only the Transitions layer may use circular lerping, and Enabled() checks
                    // only the two force-rotation bits, so ease bits alone do not switch it on.
                    if (priorityLayer == CameraPriorityLayer.Transitions)
                    {
                        var cs = priorityShot.cameraSettings;
                        if (cs.circularLerping.Enabled())
                            activeShot = CameraShot.SnapShot.CircularLerp(activeShot, priorityShot, Mathf.Clamp01(overridePower * weight), priorityShot.cameraSettings.circularLerping);
                        else
                            activeShot = CameraShot.SnapShot.Lerp(activeShot, priorityShot, Mathf.Clamp01(overridePower * weight));
                    }
                    else
                    {
                        activeShot = CameraShot.SnapShot.Lerp(activeShot, priorityShot, Mathf.Clamp01(overridePower * weight));
                    }
                }
            }

            CameraShot.SnapShot ovShot;
            float ovPower;
            if (GetOverrideSnapshot(priorityLayer, out ovShot, out ovPower))
            {
                activeShot = CameraShot.SnapShot.Lerp(activeShot, ovShot, Mathf.Clamp01(ovPower));
            }
        }

        // Deltas are applied in the order they were enabled; weights within 0.00001 of zero are
        // skipped.
        foreach (var delta in ApplyCameraDeltaSettings.activeDeltas)
        {
            if (!MathUtils.Almost(delta.weight, 0, 0.00001f))
            {
                activeShot = activeShot.ApplyCameraSettingsDelta(delta.settings, delta.weight);
            }
        }

        // One-shot: the flag is cleared here, so the next frame eases normally again. Zero damping
        // and very large speed limits make the camera jump to the shot. The flag is consumed only
        // on this path, so it stays pending while editorVisualiseInitialCamera is on.
        if (SnapNextCamera)
        {
            SnapNextCamera = false;
            var camSettings = activeShot.cameraSettings;
            camSettings.axesDampSeconds = 0f;
            camSettings.trackingPosDampSeconds = 0f;
            camSettings.rotationSpeedLimit = 10000f;
            camSettings.lookAtLerpSpeed = 10000f;
            return activeShot.WithCameraSettings( camSettings );
        }

        return activeShot;
    }

    /// <summary>
    /// Same running weighted average as GetOverrideSnapshot, but providers are matched by their
    /// priority and counted whenever GetActiveShotWeight returns true, with no minimum weight.
    /// </summary>
    private bool ProcessAllCameraShotProviders(CameraPriorityLayer layer, out CameraShot.SnapShot compositeShot, out float overridePower)
    {
        compositeShot = new CameraShot.SnapShot();
        overridePower = 0f;
        int activeCamCount = 0;
        foreach (var shotProvider in shotProviders)
        {
            if (shotProvider.priority != layer)
                continue;

            CameraShot.SnapShot shot;
            float wheight;
            if (shotProvider.GetActiveShotWeight(out shot, out wheight))
            {
                overridePower += wheight;
                if (activeCamCount == 0)
                {
                    compositeShot = shot;
                }
                else
                {
                    var blend = Mathf.Clamp01(wheight / overridePower);
                    compositeShot = CameraShot.SnapShot.Lerp(compositeShot, shot, blend);
                }

                ++activeCamCount;
            }
        }

        return activeCamCount > 0;
    }

    /// <summary>
    /// Replaces at most one existing override with the same key, logging a warning, and appends the
    /// new one at power 0. It has no visible effect until SetOverridePower raises it, and replacing
    /// moves it to the end of the blend order.
    /// </summary>
    public void PushCameraOverride(CameraPriorityLayer layer, string cameraName, CameraShot.SnapShot shot)
    {
        for (int i = 0; i < overrides.Count; ++i)
        {
            if (overrides[i].overrideKey == cameraName)
            {
                overrides.RemoveAt(i);
                Debug.LogWarningFormat(this, "Already have Camera [{0}] - deleting the older one!", cameraName);
                break;
            }
        }

        overrides.Add(new CameraOverride(){ layer = layer, overrideKey = cameraName, shotData = shot, power = 0 });
    }

    /// <summary>
    /// Removes the first override with the key; returns false when none matches.
    /// </summary>
    public bool PopCameraOverride(string cameraName)
    {
        for (int i = 0; i < overrides.Count; ++i)
        {
            if (overrides[i].overrideKey == cameraName)
            {
                overrides.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the first matching override only; the value is not clamped here, since the Range
    /// attribute limits only inspector input.
    /// </summary>
    public bool SetOverridePower(string cameraName, float power)
    {
        for (int i = 0; i < overrides.Count; ++i)
        {
            if (overrides[i].overrideKey == cameraName)
            {
                overrides[i].power = power;
                return true;
            }
        }

        return false;
    }

    public bool SnapNextCamera { get; set; }

    /// <summary>
    /// LateUpdate runs after every Update, so providers and override powers changed in this frame's
    /// Update are picked up.
    /// </summary>
    public void LateUpdate()
    {
        gameCamera.UpdateCameraWithShot(CalculateBestCameraShot());
    }

    private CameraShot.SnapShot CalculateBestCameraShot()
    {
        // The editor preview shows the initial shot alone, skipping the timeline, layers, deltas
        // and snap.
        if (editorVisualiseInitialCamera)
        {
            return initalCameraShot.GetSnapshot();
        }
        else
        {
            return GetActiveCameraShot();
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        shotProviders = GameObjectUtils.GetAllObjectsOfTypeInAllScenes<ICameraShotProvider>();
        // Subscribed here and removed in OnDestroy so the static SceneManager events stop calling
        // a destroyed controller.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        StartCoroutine(WaitOneFrameThenUpdateCameras());
    }

    private void SceneManager_sceneUnloaded(Scene arg0)
    {
        StartCoroutine(WaitOneFrameThenUpdateCameras());
    }

    /// <summary>
    /// Rescans at once, then again after two frames, so providers whose objects finish appearing or
    /// disappearing after the scene event are also caught.
    /// </summary>
    private IEnumerator WaitOneFrameThenUpdateCameras()
    {
        shotProviders = GameObjectUtils.GetAllObjectsOfTypeInAllScenes<ICameraShotProvider>();
        yield return null;
        yield return null;
        shotProviders = GameObjectUtils.GetAllObjectsOfTypeInAllScenes<ICameraShotProvider>();
    }
    
}
