using UnityEngine;

public class ShakeCameraFromAnimation : MonoBehaviour
{
    public GameCamera gameCamera;
    public ShakeCameraSettings shaker = ShakeCameraSettings.Default;

    public bool doShake;

    public bool rumbleOff = false;

    // Use this for initialization
    void Start()
    {
        if (gameCamera == null)
        {
            gameCamera = CameraController.instance.gameCamera;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // doShake works as a one-shot trigger. It is cleared after firing, so setting it true
        // shakes once, not every frame.
        if (doShake)
        {
            TriggerCameraShake();
            doShake = false;
        }
    }

    void TriggerCameraShake()
    {
        // We need to track if we are supressig or not
        shaker.supressRumble = rumbleOff;

        if (gameCamera != null)
        {
            shaker.Shake(gameCamera);
        }
        else
        {
            // Falls back to the main camera when no GameCamera was assigned or found in Start.
            shaker.Shake(UnityEngine.Camera.main);
        }
    }
}
