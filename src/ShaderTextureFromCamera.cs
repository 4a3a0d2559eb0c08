/*
 * Captures the camera image into a temporary render texture and publishes it as a global shader
 * texture. Each rendered frame while effectOn is set, OnRenderImage frees the texture kept from
 * the previous frame, allocates a new one, and blits the source into it, through shaderMat when
 * one is assigned. OnDestroy frees whatever texture is still held.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class ShaderTextureFromCamera : MonoBehaviour
{
	public Material shaderMat;

	public RenderTexture renderTex;

	public RenderTextureFormat format;

	public bool effectOn;

	private int depthBuffer;

	public string textureName = "_DepthRenderMask";

	public int textureDivideBy = 1;

	private RenderTexture heldTex;

	private void Awake()
	{
		// Only the Depth format gets a 24-bit depth buffer; every other format gets none.
		if (format.Equals(RenderTextureFormat.Depth))
		{
			depthBuffer = 24;
		}
		else
		{
			depthBuffer = 0;
		}
		if (shaderMat != null)
		{
			shaderMat.mainTexture = shaderMat.mainTexture;
		}
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (!effectOn)
		{
			// When the effect is off, the image passes through unchanged and the held texture is
			// left in place.
			Graphics.Blit(source, destination);
			return;
		}
		if (heldTex != null)
		{
			RenderTexture.ReleaseTemporary(heldTex);
			heldTex = null;
		}
		// Integer division sets the size, so textureDivideBy must be nonzero; with a 1920x1080
		// screen and a divisor of 2 the texture is 960x540.
		renderTex = RenderTexture.GetTemporary(Screen.width / textureDivideBy, Screen.height / textureDivideBy, depthBuffer, format);
		if (shaderMat != null)
		{
			Graphics.Blit(source, renderTex, shaderMat);
		}
		else
		{
			Graphics.Blit(source, renderTex);
		}
		Shader.SetGlobalTexture(textureName, renderTex);
		// Kept until the next capture, so shaders reading the global texture can use it for the
		// whole frame.
		heldTex = renderTex;
	}

	private void OnDestroy()
	{
		if (heldTex != null)
		{
			RenderTexture.ReleaseTemporary(heldTex);
			heldTex = null;
		}
	}
}
