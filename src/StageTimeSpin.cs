using UnityEngine;

/// <summary>
/// Rotate based on the StageTime - syncronizing with the scrub
/// </summary>
[ExecuteInEditMode]
public class StageTimeSpin : MonoBehaviour
{
	public float startRotation;
	public TimeType timeScale;
	public float speed = 10f;
	public Vector3 spinAxis = new Vector3(0f, 1f, 0f);

    #region MonoBehaviour
    void Update()
    {
        float time = StageTimeManager.GetTime(timeScale);
        // Absolute angle from time, so it stays in sync when stage time is scrubbed; for example,
        // start 30, speed 10, time 3 gives 60°.
        float angle = startRotation + time * speed;

        transform.localRotation = Quaternion.AngleAxis(angle, spinAxis);
    }
    #endregion
}
