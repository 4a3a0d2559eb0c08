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
		Camera component = base.GetComponent<Camera>();
		if (component == null)
		{
			return;
		}
		// The lens value is copied only for the active projection mode, so the other one stays as
		// it was.
		component.orthographic = this.target.orthographic;
		if (this.target.orthographic)
		{
			component.orthographicSize = this.target.orthographicSize;
		}
		else
		{
			component.fieldOfView = this.target.fieldOfView;
		}
		// When clip planes are ignored, this camera keeps its own near and far planes.
		if (!this.ignoreClip)
		{
			component.nearClipPlane = this.target.nearClipPlane;
			component.farClipPlane = this.target.farClipPlane;
		}
	}

	public Camera target;

	public bool ignoreClip;
}
