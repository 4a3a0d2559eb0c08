/*
 * Each LateUpdate copies projection settings from the target camera onto this object's Camera. It
 * sets the projection mode, then the orthographic size or field of view to match, and the clip
 * planes unless ignoreClip is set. It does nothing without both cameras.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MimicCameraSettings : MonoBehaviour
{
	private void LateUpdate()
	{
		if (this.target == null)
		{
			return;
		}
		Camera cam = base.GetComponent<Camera>();
		if (cam == null)
		{
			return;
		}
		cam.orthographic = this.target.orthographic;
		if (this.target.orthographic)
		{
			cam.orthographicSize = this.target.orthographicSize;
		}
		else
		{
			cam.fieldOfView = this.target.fieldOfView;
		}
		if (!this.ignoreClip)
		{
			cam.nearClipPlane = this.target.nearClipPlane;
			cam.farClipPlane = this.target.farClipPlane;
		}
	}

	public Camera target;

	public bool ignoreClip;
}
