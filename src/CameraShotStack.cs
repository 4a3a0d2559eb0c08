/*
 * Lets scene components add weighted CameraSettings offsets to the camera. Each enabled
 * ApplyCameraDeltaSettings sits in a static list that CameraController walks every frame.
 * BlendInCameraDeltas drives one component's weight from a curve and keeps it enabled only while
 * the weight is positive, and the on/off subclass moves that ratio over time. Aspect-ratio bounds
 * are also declared here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class ApplyCameraDeltaSettings : MonoBehaviour
{
    /// <summary>
    /// Shared across scenes; components join on enable and leave on disable, and this also happens
    /// in edit mode because of ExecuteInEditMode.
    /// </summary>
    static public List<ApplyCameraDeltaSettings> activeDeltas = new List<ApplyCameraDeltaSettings>();

    public CameraSettings settings;

    [SerializeField, Range(0f, 1f)] public float weight;

    public void OnEnable()
    {
        activeDeltas.Add(this);
    }
    public void OnDisable()
    {
        activeDeltas.Remove(this);
    }
}

[System.Serializable]
public class BlendInCameraDeltas
{
    public ApplyCameraDeltaSettings cameraDeltas;
    public AnimationCurve cameraBlendCurve = AnimationCurveUtils.EaseIn;

    public void SetWeightDirect(float ratio)
    {
        float w = cameraBlendCurve.Evaluate(ratio);
        cameraDeltas.weight = w;
        // A curve value of 0 or below disables the component, which takes it out of activeDeltas.
        cameraDeltas.enabled = w > 0f;
    }
}

public class BlendInCameraDeltasOnOff : BlendInCameraDeltas
{
    public float onTime;
    public float offTime;

    [System.NonSerialized]
    private float timer;
    [System.NonSerialized]
    private bool isOn;

    public bool IsON
    {
        get { return isOn; }
        // Switching rescales the timer so the weight continues from the same point: with onTime 2
        // and offTime 4, turning off at timer 1 (weight 0.5) sets the timer to 2, which is weight
        // 0.5 on the off ramp.
        set
        {
            if (isOn && !value)
            {
                timer = ConvertDuration(timer, onTime, offTime, offTime);
            }
            else if (value && !isOn)
            {
                timer = ConvertDuration(timer, offTime, onTime, 0f);
            }

            isOn = value;
        }
    }

    /// <summary>
    /// A from duration of 0 gives no progress, so startValue is used instead: full weight when
    /// turning off, zero when turning on.
    /// </summary>
    private float ConvertDuration(float progress, float from, float to, float startValue)
    {
        return from > 0f ? Mathf.Clamp01(progress / from) * to : startValue;
    }

    /// <summary>
    /// The timer is not clamped, but the weight is clamped to 1 or 0 past the ramp, and the next
    /// switch clamps progress before converting.
    /// </summary>
    public void Update(float deltaTime)
    {
        float w;
        if (IsON)
        {
            timer += deltaTime;
            w = onTime > 0 ? Mathf.Clamp01(timer / onTime) : 1f;
        }
        else
        {
            timer -= deltaTime;
            w = offTime > 0 ? Mathf.Clamp01(timer / offTime) : 0f;
        }

        SetWeightDirect(w);
    }
}

[System.Serializable]
public class CameraAllowableAspectRatio
{
    [System.Serializable]
    public class AspectRatio
    {
        public float width;
        public float height;
        public AspectRatio(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// 0 when either side is not positive; 16 by 9 gives about 1.78.
        /// </summary>
        public float ratio { get { return width > 0 && height > 0 ? width / height : 0f; } }
    } 

	public AspectRatio minRatio;
	public AspectRatio maxRatio;

    public AspectRatio minRatioUI;
    public AspectRatio maxRatioUI;
}
