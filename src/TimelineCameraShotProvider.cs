/*
 * Shot provider that hands the camera system the current blended snapshot from a
 * TimelineCameraSnapshots, under a priority layer and a weight.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TimelineCameraShotProvider : MonoBehaviour, ICameraShotProvider
{
	public bool GetActiveShotWeight(out CameraShot.SnapShot shot, out float weight)
	{
		// A snapshot is produced only when the component is active, the weight is positive, a
		// timeline is assigned and the timeline has at least one keyframe. Otherwise the method
		// reports a default snapshot with weight 0 and returns false.
		if (base.isActiveAndEnabled && this.weight > 0f && this.timeline != null && this.timeline.keyFrames.Length > 0)
		{
			shot = this.timeline.GetActiveShotWeight();
			weight = this.weight;
			return weight > 0f;
		}
		shot = default(CameraShot.SnapShot);
		weight = 0f;
		return false;
	}

	public CameraPriorityLayer priority
	{
		get
		{
			return this._priority;
		}
	}

	string ICameraShotProvider.name
	{
		get
		{
			return base.name;
		}
	}

	public CameraPriorityLayer _priority;

	[Range(0f, 1f)]
	public float weight;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public TimelineCameraSnapshots timeline;
}
