/*
 * Each frame sets the local rotation about spinAxis to rotationCurve evaluated at (time +
 * timeOffset) × loopSpeed, where time is read for the chosen TimeType.
 */
using UnityEngine;

/// <summary>
/// Rotate using a fixed curve - 
/// </summary>
[ExecuteInEditMode]
public class StageTimeCurveSpin : MonoBehaviour
{
    public TimeType timeScale;
    public float timeOffset;
    public Vector3 spinAxis = new Vector3(0f, 1f, 0f);
    public float loopSpeed = 1.0f;
    public AnimationCurve rotationCurve = new AnimationCurve(new Keyframe(0, 236.3f), new Keyframe(120, 2036.3f));

    #region MonoBehaviour
    void Update()
    {
        float time = StageTimeManager.GetTime(timeScale);

        // For example, offset 10, loopSpeed 2 and time 20 evaluate the curve at 60.
        float remappedTime = (time + timeOffset) * loopSpeed;

        float angle = rotationCurve.Evaluate( remappedTime );
        transform.localRotation = Quaternion.AngleAxis(angle, spinAxis);
    }
    #endregion
}
