/*
 * Gives a set of line renderers one solid colour by setting their start and end colours and a
 * fixed two-key gradient.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EpicColourTinter : MonoBehaviour
{
	[Infobox("Editor Only - NOT animatable", InfoboxAttribute.MessageType.None)]
	public Color colour;

	[DefaultBestChild]
	public LineRenderer[] lineRenderers;

	/// <summary>
	/// The colour parameter shadows the colour field, so the field is neither read nor written
	/// here.
	/// </summary>
	public void SetColour(Color colour)
	{
		GradientColorKey[] colorKeys = new GradientColorKey[2]
		{
			new GradientColorKey(colour, 0f),
			new GradientColorKey(colour, 1f)
		};
		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2]
		{
			new GradientAlphaKey(colour.a, 0f),
			new GradientAlphaKey(colour.a, 1f)
		};
		Gradient gradient = new Gradient();
		gradient.SetKeys(colorKeys, alphaKeys);
		// Fixed mode, with the same key at 0 and 1, keeps colour and alpha the same along the
		// whole line.
		gradient.mode = GradientMode.Fixed;
		foreach (LineRenderer lineRenderer in lineRenderers)
		{
			lineRenderer.startColor = colour;
			lineRenderer.endColor = colour;
			lineRenderer.colorGradient = gradient;
		}
	}
}
