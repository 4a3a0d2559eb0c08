/*
 * Copies the main camera's rotation, filtered through an axis mask, onto this object. It runs in
 * Update or LateUpdate depending on isLateUpdate. LateUpdate runs after all Update calls, so it
 * sees camera moves made there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MimicCameraRotation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (!this.isLateUpdate)
		{
			this.MirrorRotation(Camera.main);
		}
	}

	private void LateUpdate()
	{
		if (this.isLateUpdate)
		{
			this.MirrorRotation(Camera.main);
		}
	}

	private void MirrorRotation(Camera cam)
	{
		if (cam != null)
		{
			base.transform.rotation = AxisMask.Mask(this.rotationMask, cam.transform.rotation);
		}
	}

	public bool isLateUpdate = true;

	public AxisMask rotationMask = new AxisMask(true, true, true);
}
