/*
 * Supplies one serialized CameraShot to the camera system as an ICameraShotProvider, under a
 * chosen priority layer and an inspector weight.
 */
using UnityEngine;

public class CameraShotData : MonoBehaviour, ICameraShotProvider
{
	public CameraPriorityLayer priority
	{
		get
		{
			return this._priority;
		}
	}

	public CameraShot CameraShotInfo
	{
		get
		{
			return this.shotInfo;
		}
		set
		{
			this.shotInfo = value;
		}
	}

	public bool GetActiveShotWeight(out CameraShot.SnapShot shot, out float weight)
	{
		// An inactive or disabled component reports zero weight.
		weight = ((!base.isActiveAndEnabled) ? 0f : this.weight);
		shot = this.shotInfo.GetSnapshot();
		return this.weight > 0f && this.shotInfo.IsValid();
	}

	/// <summary>
	/// Replaces a null shot with a fresh CameraShot and returns false so the caller knows it was
	/// missing. Otherwise it returns true.
	/// </summary>
	public bool Validate()
	{
		if (this.shotInfo == null)
		{
			this.shotInfo = new CameraShot();
			return false;
		}
		return true;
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
	[SerializeField]
	public float weight;

	[SerializeField]
	private CameraShot shotInfo = new CameraShot();
}
