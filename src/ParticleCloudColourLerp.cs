/*
 * Overrides the cloud colours to blend two pairs of named scene colours. With lerp at 0 it gives
 * the base pair, and at 1 it gives highlight2 and shadow2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleCloudColourLerp : ParticleCloudColour
{
	[Range(0,1)]
	public float lerp = 0;

	public SceneNamedColour highlight2 = new SceneNamedColour("CloudHighlight");
	public SceneNamedColour shadow2 = new SceneNamedColour("CloudShadow");

	public override Color highlightColour { get { return Color.Lerp(highlight.colour, highlight2.colour, lerp); } }
	public override Color shadowColour { get { return Color.Lerp(shadow.colour, shadow2.colour, lerp); } }
}
