/*
 * Drives a three-level camera rig from per-frame shot snapshots. The pivot follows the shot focus
 * and takes yaw, pitch and roll. The offset child slides along its local forward axis for zoom.
 * The camera child carries framing offsets, noise and look-at rotation. UpdateCameraWithShot is
 * the single entry point, and each step reads transforms that earlier steps just moved; in play
 * mode most steps ease toward their targets using deltaTime, while outside play mode they snap.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Rewired;

public class GameCamera : MonoBehaviour {

    [SerializeField] [ConstInEditor] new private Camera cam;
    [SerializeField] [ConstInEditor] new private Transform pivot; // pivots on yaw distance (posion)
    [SerializeField] [ConstInEditor] private Transform offset; // moves on forward axis to decide dolly zoom (rotation)
    [DefaultChildNamedAttribute(typeof(Transform), "Audio Listener", DefaultChildNamedAttribute.MatchType.EXACT)]
    [SerializeField] private Transform _audioListener;
    /// <summary>
    /// When set, this is moved on every shot to the focus point pushed along the camera's view
    /// direction; UpdateDOF also hands it to a FocusPuller outside play mode.
    /// </summary>
    [SerializeField] [ConstInEditor] public Transform cameraTrackingTargetTransform;
    public bool updateBokeh = false;
    public bool updateDOF = false;

    /// <summary>
    /// When true, UpdateAudioListener stretches the focus-to-camera vector to at least
    /// audioDistFromTarget before limiting it, so a camera close to the focus doesn't pull the
    /// listener in.
    /// </summary>
    public bool allowListenerBehindCamera = false;

    /// <summary>
    /// Start raises OnGameCameraAdded and OnDestroy raises OnGameCameraRemoved, each passing this
    /// instance.
    /// </summary>
    public static event Action<GameCamera> OnGameCameraAdded;
    public static event Action<GameCamera> OnGameCameraRemoved;

    /// <summary>
    /// Hides the inherited Component.camera member and returns the serialized cam field instead.
    /// </summary>
    public new Camera camera { get { return cam; } }
    public Transform cameraPivot { get { return pivot; } }
    public Transform cameraOffset { get { return offset; } }
    /// <summary>
    /// Set by Create or by Awake. The zoom, framing, look-at and noise steps all write to it, so it
    /// must be set before the first UpdateCameraWithShot.
    /// </summary>
    public Transform cameraTransform { get; private set; }

    private enum CamDistanceClampType {
        DIST_TO_TARGET,
        DIST_TO_YAW_DIST,
        ACCUM_DOLLY_DIST,
        FLAT_XZ_DOLLY_DIST
    }
    // feel free to change this and hotload and tweak stuff! But be careful not to commit this, because anyone else would
    // have no idea why the cameras would suddenly be jumping around like crazy
    private const CamDistanceClampType DIST_TYPE = CamDistanceClampType.DIST_TO_YAW_DIST;

    /// <summary>
    /// Added to the camera's local position in UpdateCameraFraming, after the base framing and
    /// wander offsets; outside code writes it through SetShakeOffset.
    /// </summary>
    private Vector3 shakeOffset = Vector3.zero;
    /// <summary>
    /// Smoothed noise position carried across frames. DoNoiseWander eases it by 0.5 times deltaTime
    /// per frame, so at 60 fps it closes about 0.8 percent of the gap each frame.
    /// </summary>
    private Vector3 currentWanderOffset = Vector3.zero;

    /// <summary>
    /// Reset on every shot to 15 plus the settings' offset, e.g. an offset of -5 gives 10.
    /// </summary>
    public float dontRenderBehindDistance = 15f;

    /// <summary>
    /// Builds the rig in code: the Camera{name}_Pivot object holds this component,
    /// Camera{name}_Offset is its child, and Camera{name} is the offset's child. AddComponent runs
    /// Awake before cam is assigned, so cameraTransform is set here explicitly. The Camera
    /// component starts disabled.
    /// </summary>
    public static GameCamera Create(string name) {
        string nameString = string.Format("Camera{0}", name);
        GameCamera gameCamera = new GameObject(nameString + "_Pivot").AddComponent<GameCamera>();
        gameCamera.pivot = gameCamera.transform;

        gameCamera.offset = new GameObject(nameString + "_Offset").transform;
        gameCamera.offset.transform.SetParent(gameCamera.pivot);

        gameCamera.cam = new GameObject(nameString).AddComponent<Camera>();
        gameCamera.cam.transform.SetParent(gameCamera.offset);
        gameCamera.cam.enabled = false;
        gameCamera.cameraTransform = gameCamera.cam.transform;

        return gameCamera;
    }

    public Vector3 GetShakeAmount()
    {
        return shakeOffset;
    }

    public void SetShakeOffset(Vector3 shakeVal)
    {
        shakeOffset = shakeVal;
    }

    public Transform audioListener {
        get { return _audioListener; }
    }

	/// <summary>
	/// Covers rigs placed in a scene with cam serialized; rigs built by Create reach this with cam
	/// still null.
	/// </summary>
	void Awake() {
        if (cam != null) cameraTransform = cam.transform;
	}

    void Start() {
        if (OnGameCameraAdded != null) OnGameCameraAdded(this);
    }

    void OnDestroy() {
        if (OnGameCameraRemoved != null) OnGameCameraRemoved(this);
    }

    /// <summary>
    /// The order matters. Rotation aims from the pivot's new position. Zoom reads the pivot's new
    /// rotation for roll. The listener and the tracking target use the camera transform after
    /// framing has moved it.
    /// </summary>
    public void UpdateCameraWithShot(CameraShot.SnapShot shotData) {
        UpdatePivotPosition(shotData);
        UpdateNonArmRotation(shotData);
        UpdateZoomAndFraming(shotData);
        UpdateAudioListener(shotData);

        if (updateBokeh) {
            UpdateBokeh(shotData);
        }
        if (updateDOF) {
            UpdateDOF(shotData);
        }

        dontRenderBehindDistance = 15.0f + shotData.cameraSettings.dontRenderBehindDistanceOffsetFrom15;
        if (cameraTrackingTargetTransform != null) {
            // E.g. focus (0,0,0), camera forward (0,0,1) and bokehFocusOffset 2 put the target at
            // (0,0,2).
            cameraTrackingTargetTransform.position = shotData.focus + cam.transform.forward * shotData.cameraSettings.bokehFocusOffset;
        }
    }

    private CameraNoiseMovement _noise;

    /// <summary>
    /// Created on first use, so the noise state persists for this component's lifetime and carries
    /// across shots.
    /// </summary>
    private CameraNoiseMovement noise {
        get {
            if(_noise == null)  {
                _noise = new CameraNoiseMovement();
            }
            return _noise;
        }
    }

    /// <summary>
    /// In play mode with trackingPosDampSeconds above zero, the pivot moves deltaTime divided by
    /// axesDampSeconds of the way to the focus. E.g. 0.02 over 0.5 moves it 4 percent of the gap;
    /// otherwise it snaps onto the focus.
    /// </summary>
    private void UpdatePivotPosition(CameraShot.SnapShot shotData) {
        CameraSettings cameraSettings = shotData.cameraSettings;

        Vector3 position = shotData.focus;
        if (Application.isPlaying && cameraSettings.trackingPosDampSeconds > 0) {
            float lerpAmountPos = Time.deltaTime / shotData.cameraSettings.axesDampSeconds;
            position = Vector3.Lerp(pivot.position, position, lerpAmountPos);
        }

        pivot.position = position;
    }

    /// <summary>
    /// Takes the heading of the direction from the yaw target to the pivot, falling back to world
    /// forward when the two coincide so LookRotation never gets a zero vector. Only that heading's
    /// yaw is kept: pitch becomes pivotPitch plus the input pitch, basePivotYaw plus the input pan
    /// is subtracted from the yaw, and roll becomes pivotRoll. E.g. a heading of 90 with base yaw
    /// 30 and no pan gives 60.
    /// </summary>
    private Quaternion CalculateDesiredRotation(CameraShot.SnapShot shotData, Vector3 currentEulerAngles) {
        CameraSettings cameraSettings = shotData.cameraSettings;

        Vector3 forward = pivot.position - shotData.yawTarget;
        if (forward.sqrMagnitude <= float.Epsilon) {
            forward = Vector3.forward;
        }
        Quaternion newRotation = Quaternion.LookRotation(forward);
        Vector3 newEulerAngles = newRotation.eulerAngles;

        // Both values come from player input mapped through per-shot ranges, so input tilts and
        // swings the pivot.
        float pitch = cameraSettings.pitchModRange.GetValue(CameraPitchInputController.GetPitch());
        float pan = cameraSettings.yawModRange.GetValue(CameraPitchInputController.GetPan());

        newEulerAngles.x = cameraSettings.pivotPitch + pitch;
        newEulerAngles.y = newEulerAngles.y - (cameraSettings.basePivotYaw + pan);
        newEulerAngles.z = cameraSettings.pivotRoll;

        Quaternion desiredRotation = Quaternion.Euler(newEulerAngles);
        return desiredRotation;
    }

    /// <summary>
    /// In play mode the pivot first slerps toward the target by deltaTime/axesDampSeconds, and the
    /// step is then capped at rotationSpeedLimit degrees per second. E.g. a limit of 90 and
    /// deltaTime 0.1 allow at most 9 degrees; a limit of zero holds the rotation still. Outside
    /// play mode the target is applied directly.
    /// </summary>
    private void UpdateNonArmRotation(CameraShot.SnapShot shotData) {
        Quaternion desiredRotation = CalculateDesiredRotation(shotData, pivot.rotation.eulerAngles);

        if (Application.isPlaying) {
            if (shotData.cameraSettings.axesDampSeconds > 0.0f) {
                float lerpAmountRot = 1f / shotData.cameraSettings.axesDampSeconds;
                desiredRotation = Quaternion.Slerp(pivot.rotation, desiredRotation, lerpAmountRot * Time.deltaTime);
            }

            float angleDifference = Quaternion.Angle(cameraPivot.rotation, desiredRotation);
            float maxAngleChange = shotData.cameraSettings.rotationSpeedLimit * Time.deltaTime;
            if (Mathf.Abs(angleDifference) > maxAngleChange) {
                angleDifference = maxAngleChange * Mathf.Sign(angleDifference);
                desiredRotation = Quaternion.RotateTowards(cameraPivot.rotation, desiredRotation, angleDifference);
            }
        }

        pivot.rotation = desiredRotation;
    }

    /// <summary>
    /// The distance is only read here; the result lives in offset.localPosition. The offset is
    /// placed that far along the pivot's local forward axis. If its squared distance from the yaw
    /// target falls outside the squared range, it is moved along the same line to the clamped
    /// distance. E.g. with range 5 to 10, an offset 12 away is pulled in to 10.
    /// </summary>
    private void GetDollyDistance(CameraShot.SnapShot shotData, ref float dollyZoomDistance) {
        CameraSettings cameraSettings = shotData.cameraSettings;

        offset.localPosition = new Vector3(0f, 0f, dollyZoomDistance);

        Vector3 fromTarget = offset.position - shotData.yawTarget;
        if (!cameraSettings.minMaxDistanceFromYaw.Square().Contains(fromTarget.sqrMagnitude)) {
            float yawDistance = cameraSettings.minMaxDistanceFromYaw.ClampValue(fromTarget.magnitude);
            offset.position = shotData.yawTarget + fromTarget.normalized * yawDistance;
        }
    }

    /// <summary>
    /// Aims the offset back at the pivot while setting its roll from the pivot's. It then smooths
    /// dolly distance and field of view, sets the near clip, positions the offset and frames the
    /// camera.
    /// </summary>
    private void UpdateZoomAndFraming(CameraShot.SnapShot shotData) {
        CameraSettings cameraSettings = shotData.cameraSettings;

        // change the rotation (up/down) of the offset
        Vector3 towardsYaw = pivot.position - offset.position;
        Quaternion targetRotation = offset.rotation;
        if (towardsYaw.sqrMagnitude > 0f) {
            targetRotation = Quaternion.LookRotation(pivot.position - offset.position, offset.up);
        }
        // set the rotation but keep the up direction
        offset.rotation = Quaternion.Euler(targetRotation.eulerAngles.WithZ(-(pivot.rotation.eulerAngles.z)));

        // change the movement on forward axis (zoom)
        float dollyDistance = cameraSettings.baseCameraDistance;
        // Smoothing starts from the offset's current local z, which the previous frame's
        // yaw-distance clamp may have moved.
        float zoomDistance = offset.localPosition.z;

        dollyDistance += cameraSettings.zoomModRange.GetValue(CameraPitchInputController.GetPitch());

        float fieldOfView = cameraSettings.cameraFieldOfView;
        // In portrait views the field of view moves 45 percent toward fov divided by aspect. E.g.
        // 60 degrees at aspect 0.5 gives Lerp(60, 120, 0.45) = 87.
        if(cam.pixelHeight > cam.pixelWidth) {
            fieldOfView = Mathf.Lerp(fieldOfView, fieldOfView / cam.aspect, 0.45f);
        }
        // Here axesDampSeconds is SmoothDamp's smoothing time, not a per-frame fraction; both
        // velocities persist in fields between frames.
        if (Application.isPlaying && cameraSettings.axesDampSeconds > 0.0f) {
            float lerpAmountPos = cameraSettings.axesDampSeconds;
            dollyDistance = Mathf.SmoothDamp(zoomDistance, dollyDistance, ref smoothDampingZoomVelocity, lerpAmountPos);
            cam.fieldOfView = Mathf.SmoothDamp(cam.fieldOfView, fieldOfView, ref smoothDampingFovVelocity, lerpAmountPos);
        } else {
            cam.fieldOfView = fieldOfView;
        }
        // The near clip scales with distance but never drops below 0.05, e.g. distance 10 and
        // ratio 0.1 give 1. A distance of zero or less leaves the previous near clip.
        if (dollyDistance > 0f) {
            cam.nearClipPlane = Mathf.Max(0.05f, dollyDistance * cameraSettings.nearClipDistanceRatio);
        }


        GetDollyDistance(shotData, ref dollyDistance);

        UpdateCameraFraming(shotData, dollyDistance);

        // if zoom slows lookat a bit
        if (Application.isPlaying) {
            // The look-at rotation replaces the camera's local rotation through a slerp of
            // lookAtLerpSpeed times deltaTime per frame.
            cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, GetLookatRotation(shotData), cameraSettings.lookAtLerpSpeed * Time.deltaTime);
        } else {
            cameraTransform.localRotation = GetLookatRotation(shotData);
        }
    }

    /// <summary>
    /// Turns screen-fraction offsets into local world units at the given distance. Half-height is
    /// distance times tan(fov/2), so distance 10 and fov 60 give a frame about 11.55 high and, at
    /// aspect 16/9, about 20.53 wide. A lateral offset of 0.1 then shifts the camera about 2.05
    /// sideways.
    /// </summary>
    private void UpdateCameraFraming(CameraShot.SnapShot shotData, float zoomDistance) {
        CameraSettings cameraSettings = shotData.cameraSettings;

        // calc position offset amount adjust the framing via reverse projection, assuming the main camera is a pinhole (??)
        float frustumMidHeight = zoomDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float frustumWidth = frustumMidHeight * 2 * cam.aspect;

        // Wander runs before the sum, so this frame's noise position is included.
        currentWanderOffset = DoNoiseWander(noise, shotData, currentWanderOffset);
        Vector3 frameOffset = new Vector3(frustumWidth * cameraSettings.baseCameraLateralOffset, frustumMidHeight * 2 * cameraSettings.baseCameraVerticalOffset, 0f)
                        + currentWanderOffset
                        + GetShakeAmount();
        // In play mode the camera eases by deltaTime/axesDampSeconds toward the summed offset, so
        // shake is smoothed as well; outside play mode it snaps.
        if (Application.isPlaying && cameraSettings.axesDampSeconds > 0.0f) {
            float lerpAmountPos = 1f / cameraSettings.axesDampSeconds;
            cameraTransform.localPosition = Vector3.Lerp(cameraTransform.localPosition, frameOffset, lerpAmountPos * Time.deltaTime);
        } else {
            cameraTransform.localPosition = frameOffset;
        }
    }

    /// <summary>
    /// Places the listener at the focus plus the focus-to-camera vector after LimitMagnitude with
    /// audioDistFromTarget, keeping it on the line between focus and camera. It does nothing when
    /// no listener is assigned.
    /// </summary>
    private void UpdateAudioListener(CameraShot.SnapShot shotData) {
        if (audioListener == null) {
            return;
        }

        Vector3 fromTarget = cam.transform.position - shotData.focus;

        if(allowListenerBehindCamera) {
            float distance = Mathf.Max(fromTarget.magnitude, shotData.cameraSettings.audioDistFromTarget);
            fromTarget = fromTarget.normalized * distance;
        }

        fromTarget = MathUtils.LimitMagnitude(fromTarget, shotData.cameraSettings.audioDistFromTarget);
        audioListener.position = shotData.focus + fromTarget;
    }

    /// <summary>
    /// Sets f-stop and focal length on the camera's Bokeh effect. For the main camera, it copies
    /// focus distance, point of focus, f-stop and focal length to each child camera's Bokeh, so
    /// their blur matches.
    /// </summary>
    private void UpdateBokeh(CameraShot.SnapShot shotData) {
        Kino.Bokeh player = cam.GetComponent<Kino.Bokeh>();
        if (player != null) {
            player.fNumber = shotData.cameraSettings.bokehFStop;
            player.focalLength = shotData.cameraSettings.bokehFocalLength;
            if (CameraMain.instance != null && cam == CameraMain.instance.cam) {
                foreach (var child in CameraMain.instance.childCameras) {
                    var childPlayer = child.GetComponent<Kino.Bokeh>();
                    if (childPlayer != null) {
                        childPlayer.focusDistance = player.focusDistance;
                        childPlayer.pointOfFocus = player.pointOfFocus;
                        childPlayer.fNumber = player.fNumber;
                        childPlayer.focalLength = player.focalLength;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Outside play mode, the profile's depth-of-field settings are edited directly, and the
    /// FocusPuller is pointed at the tracking target with zero offset. In play mode the
    /// controller's values are set and then copied to the main camera's children. Focal length is
    /// scaled by 1000 in both paths.
    /// </summary>
    private void UpdateDOF(CameraShot.SnapShot shotData) {
        var action = cam.GetComponent<UnityEngine.PostProcessing.Utilities.PostProcessingController>();
        if (action != null) {

            if (!Application.isPlaying) { // behaviour doesn't update in inspector changes :(
                UnityEngine.PostProcessing.PostProcessingBehaviour behaviour = action.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
                // The settings are read, changed and assigned back, so the change reaches the
                // profile.
                var settings = behaviour.profile.depthOfField.settings;
                settings.focalLength = shotData.cameraSettings.bokehFocalLength * 1000.0f;
                settings.aperture = shotData.cameraSettings.bokehFStop;
                behaviour.profile.depthOfField.settings = settings;

                var puller = cam.GetComponent<UnityEngine.PostProcessing.Utilities.FocusPuller>();
                if (puller != null && puller.target != cameraTrackingTargetTransform) {
                    puller.target = cameraTrackingTargetTransform;
                    puller.offset = 0.0f;
                }
            } else {
                action.depthOfField.focalLength = shotData.cameraSettings.bokehFocalLength * 1000.0f;
                action.depthOfField.aperture = shotData.cameraSettings.bokehFStop;
                if (CameraMain.instance != null && cam == CameraMain.instance.cam) {
                    foreach (var child in CameraMain.instance.childCameras) {
                        UnityEngine.PostProcessing.Utilities.PostProcessingController childAction = child.GetComponent<UnityEngine.PostProcessing.Utilities.PostProcessingController>();
                        if (childAction != null) {
                            childAction.depthOfField.focalLength = action.depthOfField.focalLength;
                            childAction.depthOfField.aperture = action.depthOfField.aperture;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works in the camera parent's local space. It splits the direction to lookAt into a flat
    /// heading and a pitch, caps them at lookAtMaxYaw and lookAtMaxPitch degrees, then scales each
    /// by its strength times the shot's lookAtStrength. E.g. a 40-degree yaw with max 30 and
    /// strength 0.5 turns 15 degrees; zero shot strength returns identity.
    /// </summary>
    private Quaternion GetLookatRotation(CameraShot.SnapShot shotData) {
        if (shotData.lookAtStrength > 0.0f) {
            Vector3 towardsLookat = shotData.lookAt - cameraTransform.position;
            Vector3 localTowardsLookat = cameraTransform.parent.InverseTransformDirection(towardsLookat);
            Vector3 localXZ = localTowardsLookat.WithY(0.0f);
            // Forward length is the flat distance and height is the original height, so this
            // vector's LookRotation holds only pitch.
            Vector3 localY = (Vector3.forward * localXZ.magnitude).WithY(localTowardsLookat.y);

            CameraSettings cameraSettings = shotData.cameraSettings;
            Quaternion amountYaw = Quaternion.RotateTowards(Quaternion.identity, Quaternion.LookRotation(localXZ), cameraSettings.lookAtMaxYaw);
            Quaternion amountPitch = Quaternion.RotateTowards(Quaternion.identity, Quaternion.LookRotation(localY), cameraSettings.lookAtMaxPitch);
            amountYaw = Quaternion.Slerp(Quaternion.identity, amountYaw, cameraSettings.lookAtStrengthYaw * shotData.lookAtStrength);
            amountPitch = Quaternion.Slerp(Quaternion.identity, amountPitch, cameraSettings.lookAtStrengthPitch * shotData.lookAtStrength);
            return amountYaw * amountPitch;
        }
        return Quaternion.identity;
    }

    /// <summary>
    /// Runs only in play mode. Only the change in noise rotation since the last update is added to
    /// the camera's local angles, so noise builds on other rotation rather than overwriting it. The
    /// returned wander eases toward the noise position.
    /// </summary>
    private Vector3 DoNoiseWander(CameraNoiseMovement noise, CameraShot.SnapShot shotData, Vector3 currentWanderOffset) {
        if (Application.isPlaying) {
            Vector3 lastNoiseRotation = noise.rotation;
            noise.Update(Time.deltaTime, shotData.cameraSettings);
            cameraTransform.localEulerAngles += noise.rotation - lastNoiseRotation;
            currentWanderOffset = Vector3.Lerp(currentWanderOffset, noise.position, 0.5f * Time.deltaTime);
        }
        return currentWanderOffset;
    }

	/// <summary>
	/// SmoothDamp velocities for dolly distance and field of view, kept between frames.
	/// </summary>
	private float smoothDampingZoomVelocity;
	private float smoothDampingFovVelocity;
}
