/*
 * In play mode, eases a focus weight toward the absolute elastic input strength and applies it to
 * a camera-delta blend. The target is zero when there is no input manager, input is blocked, or
 * input is unfocused. In edit mode, settings are copied once from the deprecated focus field into
 * the blend, and the source camera is then cleared so the copy is not repeated.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class TimeCanvas : MonoBehaviour
{
    [Range(0, 1)]
    [ConstInEditor]
    public float editorViz;

    [NonSerialized]
    private float currentForce;

    [SerializeField]
    [ConstInEditor]
    [UnityEngine.Serialization.FormerlySerializedAs("focusPowah")]
    public GlobalCameraControllerSettings.FocusCameraSettings dep_focusPowah;

    public float lerpSpeed = 3;

    public BlendInCameraDeltas cameraFocus = new BlendInCameraDeltas();

    void Update()
    {
        if (Application.isPlaying)
        {
            float currentPower = 0;

            if (GardenInputManager.instance == null || GardenInputManager.instance.IsBlocked() || !GardenInputManager.instance.isFocused)
            {
                currentPower = 0;
            }
            else
            {
                currentPower = Mathf.Abs(GardenInputManager.GetElasticStrength());
            }

            // Smoothing: with lerpSpeed 3 at 60 fps the weight covers 5% of the remaining gap each
            // frame. A frame longer than 1/lerpSpeed seconds jumps straight to the target, since
            // Lerp clamps its factor.
            currentForce = Mathf.Lerp(currentForce, currentPower, Time.deltaTime * lerpSpeed);
            // The weight is written to the serialized field shown in the inspector.
            editorViz = currentForce;

            cameraFocus.SetWeightDirect(currentForce);
        }
        else if (dep_focusPowah != null && dep_focusPowah.focusCamera != null && cameraFocus != null && cameraFocus.cameraDeltas != null)
        {
            cameraFocus.cameraDeltas.settings = dep_focusPowah.focusCamera.RawSettings;
            cameraFocus.cameraBlendCurve = dep_focusPowah.cameraBlendCurve;
            dep_focusPowah.focusCamera = null;
        }
    }
}
