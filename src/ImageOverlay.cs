/*
 * Draws a texture stretched over the whole screen with immediate-mode GUI, in edit mode too.
 * Update refreshes the rectangle so it follows resolution changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ImageOverlay : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		this.ScreenSizeRect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
	}

	private void OnGUI()
	{
		GUI.DrawTexture(this.ScreenSizeRect, this.OverlayImage, ScaleMode.StretchToFill);
	}

	public Texture2D OverlayImage;

	private Rect ScreenSizeRect;
}
