using UnityEngine;

/// <summary>
/// A camera shot component that will tie it's blend weight directly to a interaction zone
/// </summary>
[RequireComponent(typeof(InteractionZone))]
public class InteractiveCameraShot : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)] public InteractionZone interactionZone;
    [DefaultSelf(PropertyFlags.DISABLED)] public CameraShotData shotData;

    public TimeType lerpTimeType = TimeType.RealTime;

    public float cameraLerpTime = 0.1f;

    void Start()
    {

    }

    void Update()
    {
        float blend = interactionZone.GetActiveStrength();

        // A lerp time of zero or less would divide by zero, so the weight is set directly.
        if (cameraLerpTime > 0.0f)
        {
            // This is a frame-rate-dependent ease. The factor can go above 1 when deltaTime is
            // larger than cameraLerpTime, and Lerp clamps it, which makes a snap.
            shotData.weight = Mathf.Lerp(shotData.weight, blend, TimeTypeUtils.GetDeltaTime(lerpTimeType) / cameraLerpTime);
        }
        else
        {
            shotData.weight = blend;
        }
    }
}
