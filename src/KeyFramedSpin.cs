/*
 * Sets the local rotation about axis each frame from keyFrames, sampled at the current time for
 * timeType. Before the first key or after the last, the angle is held at that key's value. Between
 * two keys, timeRange.GetParam turns the time into a parameter across that segment. easeCurve
 * reshapes the parameter, and outRange.GetValue maps it onto the two keys' angles.
 */
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// Script to rotate a object by pre-specified rotations based on items in StageTime
/// </summary>
public class KeyFramedSpin : MonoBehaviour
{
    [System.Serializable]
    public struct RotationKeyFrame
    {
        public StageTimeHoldSyncPoint syncPoint;
        public float time;
        public float rot;
    }

    public TimeType timeType;

    [StageTimeHoldSyncPointKeyFrame("syncPoint", "time", 100f, true, new string[] { "rot" })]
    public RotationKeyFrame[] keyFrames = new RotationKeyFrame[0];

    //used to evaluate ease between keyframes
    public AnimationCurve easeCurve = AnimationCurve.Linear(0, 0, 1f, 1f);

    public Vector3 axis = Vector3.up;

    #region MonoBehaviour
    void Update()
    {
        float curTime = TimeTypeUtils.GetTime(timeType);
        float rot = CalculateRotation(curTime);

        transform.localRotation = Quaternion.AngleAxis(rot, axis);
    }
    #endregion

    #region Private Methods
    float CalculateRotation(float time)
    {
        if (keyFrames.Length > 0)
        {
            //do basic range check
            if (time <= keyFrames[0].time)
            {
                return keyFrames[0].rot;
            }
            else if (time >= keyFrames[keyFrames.Length - 1].time)
            {
                return keyFrames[keyFrames.Length - 1].rot;
            }

            // Expects keys sorted by ascending time. The first key whose time exceeds the current
            // time ends the segment used.
            for (int i = 0; i < keyFrames.Length - 1; i++)
            {
                if (time < keyFrames[i + 1].time)
                {

                    RotationKeyFrame start = keyFrames[i];
                    RotationKeyFrame end = keyFrames[i+1];

                    FloatRange outRange = new FloatRange(start.rot, end.rot);
                    FloatRange timeRange = new FloatRange(start.time, end.time);

                    return outRange.GetValue(easeCurve.Evaluate(timeRange.GetParam(time)));

                }
            }


            // Reached only when no later key's time exceeds the current time.
            return keyFrames[keyFrames.Length-1].rot;
        }

        // With no keyframes the object sits at angle 0 about the axis.
        return 0f;
    }
    #endregion
}
