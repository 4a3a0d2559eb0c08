using UnityEngine;

/// <summary>
/// The main game camera and the cameras rendering under it. On waking it picks the resolution
/// settings (outline and line widths, blur) for the screen's pixel count.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraMain : SingletonMonoBehaviour<CameraMain>
{
    public static ResolutionScale.ResolutionScaleData activeResolution = ResolutionScale.DefaultData;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public Camera cam;

    public Camera[] childCameras = new Camera[0];

    protected override void Awake()
    {
        base.Awake();
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }
        activeResolution = ResolutionScale.instance.GetPlatformScale(Screen.width * Screen.height);
    }
}
