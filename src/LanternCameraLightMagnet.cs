/*
 * Moves this object toward the lantern every frame, pulling it partway toward the holder's
 * highest-weighted nearby InteractiveObject by an amount shaped by nearLightResponse.
 */
using UnityEngine;

public class LanternCameraLightMagnet : MonoBehaviour
{
    [DefaultParent(DefaultAttribute.PropertyFlags.NONE)]
    public Lantern lantern;
    public TimeType lerpTimeType = TimeType.RealTime;

    [Space]
    public AnimationCurve nearLightResponse = AnimationCurveUtils.EaseIn;

    public float lerpTime = 0.5f;

    private void Update()
    {
        if (lantern != null)
        {
            this.LerpToLantern(lantern);
        }
    }

    private void LerpToLantern(Lantern lantern)
    {
        float weight = 0f;
        Vector3 targetPosition = this.GetTargetPosition(out weight);

        if (this.lerpTime > 0f)
        {
            // Frame-rate dependent smoothing: with lerpTime 0.5 and a delta of 0.016, the object
            // covers 3.2% of the remaining distance this frame. A lerpTime of zero or below snaps
            // straight to the target.
            this.transform.position = Vector3.Lerp(this.transform.position, targetPosition, TimeTypeUtils.GetDeltaTime(this.lerpTimeType) / this.lerpTime);
        }
        else
        {
            this.transform.position = targetPosition;
        }
    }

    /// <summary>
    /// The target sits between the lantern bone and the object at nearLightResponse(weight) of the
    /// way. With no holder or no nearby object, it falls back to the lantern bone's own position
    /// and weight 0.
    /// </summary>
    private Vector3 GetTargetPosition(out float weight)
    {
        if (this.lantern.lanternHolder != null)
        {
            InteractiveObject interactableObject = this.lantern.lanternHolder.GetClosestObject(out weight);
            if (interactableObject != null)
            {
                return Vector3.Lerp(lantern.transform.position, interactableObject.transform.position, this.nearLightResponse.Evaluate(weight));
            }
        }

        weight = 0f;
        return this.lantern.transform.position;
    }
}
