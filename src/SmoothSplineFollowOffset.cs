using UnityEngine;

/// <summary>
/// Moves a spline object smoothly towards the offset it is given, so the object it moves (the
/// map's visual boat) glides rather than jumps; lastSplinePosition is where it was put this frame.
/// </summary>
public class SmoothSplineFollowOffset : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineObject splineObject;

    /// <summary>
    /// Roughly the seconds it takes to catch up with a new offset.
    /// </summary>
    public float smoothTime = 0.3f;

    /// <summary>
    /// The offset to follow.
    /// </summary>
    public float splineOffset;

    public float lastSplinePosition { get; private set; }

    private float velocity;

    /// <summary>
    /// Puts the object on the offset at once, with no easing.
    /// </summary>
    public void SnapTo(float offset)
    {
        splineOffset = offset;
        lastSplinePosition = offset;
        velocity = 0f;
        Apply();
    }

    private void Update()
    {
        lastSplinePosition = Mathf.SmoothDamp(lastSplinePosition, splineOffset, ref velocity, smoothTime);
        Apply();
    }

    private void Apply()
    {
        if (splineObject != null)
        {
            splineObject.splineOffset = lastSplinePosition;
        }
    }
}
