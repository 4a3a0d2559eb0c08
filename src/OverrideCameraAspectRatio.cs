/*
 * Sets this object's Camera aspect once, in Start, from the render texture size, a custom ratio or
 * the screen size.
 */
using UnityEngine;

public class OverrideCameraAspectRatio : MonoBehaviour
{
	private void Start()
	{
		// Overwrites any camera assigned in the inspector.
		this.cam = base.GetComponent<Camera>();
		// TextureAspect without a target texture falls through to the screen ratio, where
		// 1920x1080 gives about 1.778.
		if (this.type == OverrideCameraAspectRatio.OverrideAspectRatio.TextureAspect && this.cam.targetTexture != null)
		{
			this.cam.aspect = (float)this.cam.targetTexture.width * 1f / (float)this.cam.targetTexture.height;
			return;
		}
		if (this.type == OverrideCameraAspectRatio.OverrideAspectRatio.Custom)
		{
			// A customAspect of (16, 9) gives about 1.778.
			this.cam.aspect = this.customAspect.x / this.customAspect.y;
			return;
		}
		this.cam.aspect = (float)Screen.width * 1f / (float)Screen.height;
	}

	public Camera cam;

	[Tooltip("If camera.targetTexture is null, fall back to screen ratio")]
	public OverrideCameraAspectRatio.OverrideAspectRatio type;

	public Vector2 customAspect;

	public enum OverrideAspectRatio
	{
		ScreenAspect,
		TextureAspect,
		Custom
	}
}
