/*
 * In each LateUpdate, places this object over its parent's screen position, zDepth units in front
 * of the main camera, and can also copy the camera's rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Hudify : MonoBehaviour
{
	public bool disabled;

	public bool matchCameraRotation = true;

	public float zDepth = 10f;

	private void LateUpdate()
	{
		if (!disabled && CameraMain.instance != null)
		{
			Vector3 position = CameraMain.instance.cam.WorldToScreenPoint(base.transform.parent.position);
			// In ScreenToWorldPoint, z is the distance from the camera in world units.
			position.z = zDepth;
			Vector3 position2 = CameraMain.instance.cam.ScreenToWorldPoint(position);
			base.transform.position = position2;
			if (matchCameraRotation)
			{
				base.transform.rotation = CameraMain.instance.transform.rotation;
			}
		}
		else
		{
			// When disabled, or when there is no camera, the object snaps back onto its parent.
			base.transform.localPosition = Vector3.zero;
		}
	}
}
