/*
 * Turns this object about its parent's up axis so it faces the camera, caching Camera.main on
 * first use.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MimicCameraRotationOnlyYLocalSpace : MonoBehaviour
{
	public Camera GetCamera()
	{
		// A destroyed camera also compares equal to null, so the camera is fetched again.
		if (this._camera == null)
		{
			this._camera = Camera.main;
		}
		return this._camera;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!this.isLateUpdate)
		{
			this.MirrorRotation(this.GetCamera());
		}
	}

	private void LateUpdate()
	{
		if (this.isLateUpdate)
		{
			this.MirrorRotation(this.GetCamera());
		}
	}

	private void MirrorRotation(Camera cam)
	{
		if (cam != null)
		{
			// d is the camera's height above this object along the parent's up axis, and
			// subtracting up times d leaves a point level with the object. For example, with the
			// camera 5 units up and 3 ahead, the look point is 3 ahead at the same height, so the
			// object turns only about that axis. The object needs a parent.
			float d = Vector3.Dot(base.transform.parent.TransformDirection(Vector3.up), cam.transform.position - base.transform.position);
			Vector3 a = -base.transform.parent.TransformDirection(Vector3.up) * d;
			Vector3 position = cam.transform.position + a;
			base.transform.LookAt(position, base.transform.parent.TransformDirection(Vector3.up));
		}
	}

	private Camera _camera;

	public bool isLateUpdate = true;
}
