/*
 * Rotates the object about spinAxis in LateUpdate by speed degrees per second. It uses the
 * stage-time delta when timeType is StageTime and Unity's deltaTime otherwise. A NONE timeType is
 * replaced at Start from the serialized spinWithStageTime flag.
 */
using UnityEngine;

/// <summary>
/// Continuously spin.
/// </summary>
[ExecuteInEditMode]
public class Spin : MonoBehaviour
{
	public float speed = 10f;
    public TimeType timeType = TimeType.NONE;
    [SerializeField]
    private bool spinWithStageTime;
    public Vector3 spinAxis = new Vector3(0f, 1f, 0f);

    #region MonoBehaviour
    private void Start()
    {
        // Upgrades the old bool to a TimeType, which LateUpdate branches on.
        if (timeType == TimeType.NONE)
        {
            timeType = spinWithStageTime ? TimeType.StageTime : TimeType.Realtime;
            Debug.LogFormat(this, "FIXING this stage time type to: {0}", timeType);
        }
    }

    void LateUpdate()
    {
       // A zero Time.deltaTime, as when Time.timeScale is 0, skips the frame even in StageTime
       // mode.
       if (Time.deltaTime == 0f)
            return;

        if (timeType != TimeType.StageTime)
        {
            transform.Rotate(spinAxis, speed * Time.deltaTime);
        }
        else
        {
            transform.Rotate(spinAxis, speed * TimeTypeUtils.GetDeltaTime(TimeType.StageTime));
        }
    }
    #endregion
}
