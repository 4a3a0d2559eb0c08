/*
 * Binds the canvas to the UI camera singleton and, in edit mode as well, sets the CanvasScaler's
 * width/height match from the screen aspect ratio. The match is interpolated linearly between the
 * minimum and maximum UI ratios in the global camera settings.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode
,RequireComponent(typeof(Canvas))]
public class UICameraCanvas : MonoBehaviour
{
    /// <summary>
    /// Each component lookup is cached lazily, and Unity's null check triggers a fresh lookup if
    /// the component is destroyed.
    /// </summary>
    [System.NonSerialized] private Canvas _canvas;
    public Canvas canvas
    {
        get
        {
            if (_canvas == null)
            {
                _canvas = GetComponent<Canvas>();
            }
            return _canvas;
        }
    }

    [System.NonSerialized] private CanvasScaler _canvasScaler;
    public CanvasScaler canvasScaler
    {
        get
        {
            if (_canvasScaler == null)
            {
                _canvasScaler = GetComponent<CanvasScaler>();
            }
            return _canvasScaler;
        }
    }

    [System.NonSerialized] private CameraAllowableAspectRatio _allowableAspectRatio;
    public CameraAllowableAspectRatio allowableAspectRatio
    {
        get
        {
            if (_allowableAspectRatio == null)
            {
                // Read from the global settings singleton and cached after the first lookup.
                _allowableAspectRatio = GlobalCameraControllerSettings.instance.allowableAspectRatio;
            }
            return _allowableAspectRatio;
        }
    }

    private void Start()
    {
        CheckCamera();
    }

    private void OnEnable()
    {
        CheckCamera();
    }

    private void Update()
    {
        // The scaler is left unchanged until a UICamera exists.
        if (UICamera.HasInstance())
        {
            float targetBlend = 1f;
            // For example, 1920×1080 gives about 1.78.
            float currentAspectratio = (float)Screen.width / Screen.height;
            if (currentAspectratio >= allowableAspectRatio.maxRatioUI.ratio)
            {
                targetBlend = 1f;
            }
            else if (currentAspectratio <= allowableAspectRatio.minRatioUI.ratio)
            {
                targetBlend = 0f;
            }
            else
            {
                // For example, a minimum of 1.5, a maximum of 2.0 and a current ratio of 1.75 give
                // 0.5. At or below the minimum the result is 0 (match width); at or above the
                // maximum it is 1 (match height).
                float blend = (currentAspectratio - allowableAspectRatio.minRatioUI.ratio) / (allowableAspectRatio.maxRatioUI.ratio - allowableAspectRatio.minRatioUI.ratio);
                targetBlend = blend;
            }

            canvasScaler.matchWidthOrHeight = targetBlend;
        }
    }

    void CheckCamera()
    {
        // Only fills in an empty world camera and never overwrites one already assigned. Running
        // from both Start and OnEnable lets re-enabling try again.
        if (SingletonMonoBehaviour<UICamera>.instance != null && canvas.worldCamera == null)
        {
            canvas.worldCamera = SingletonMonoBehaviour<UICamera>.instance.Camera;
        }
    }
}
