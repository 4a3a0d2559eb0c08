/*
 * Sets this object's position from AxisMask.Mask applied to posMask, the main camera's position
 * and its own current position. It runs in Update or LateUpdate depending on isLateUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MimicCameraTransform : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (!this.isLateUpdate)
		{
			this.MirrorTransform(Camera.main);
		}
	}

	private void LateUpdate()
	{
		if (this.isLateUpdate)
		{
			this.MirrorTransform(Camera.main);
		}
	}

	private void MirrorTransform(Camera cam)
	{
		if (cam != null)
		{
			base.transform.position = AxisMask.Mask(this.posMask, cam.transform.position, base.transform.position);
		}
	}

	public bool isLateUpdate = true;

	public AxisMask posMask = new AxisMask(true, true, true);
}
