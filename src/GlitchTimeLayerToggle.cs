/*
 * Switches this object's layer between normalLayer and glitchTimeLayer as AltTimeManager raises
 * its glitch-time enable and disable events, and when doAllChildren is set it changes every object
 * in the hierarchy instead. Start subscribes and applies normalLayer, and OnDestroy unsubscribes
 * so the static events stop calling a destroyed component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GlitchTimeLayerToggle : MonoBehaviour
{
	public void Start()
	{
		AltTimeManager.OnEnabledGlitchTime += this.AltTimeManager_OnEnabledGlitchTime;
		AltTimeManager.OnDisabledGlitchTime += this.AltTimeManager_OnDisabledGlitchTime;
		this.SetLayer(this.normalLayer);
	}

	private void OnDestroy()
	{
		AltTimeManager.OnEnabledGlitchTime -= this.AltTimeManager_OnEnabledGlitchTime;
		AltTimeManager.OnDisabledGlitchTime -= this.AltTimeManager_OnDisabledGlitchTime;
	}

	private void AltTimeManager_OnEnabledGlitchTime()
	{
		this.SetLayer(this.glitchTimeLayer);
	}

	/// <summary>
	/// Both timing arguments are ignored here, so fudgeToTime leaves this handler unchanged.
	/// </summary>
	private void AltTimeManager_OnDisabledGlitchTime(float endedAtTime, ref float fudgeToTime)
	{
		this.SetLayer(this.normalLayer);
	}

	private void SetLayer(int layer)
	{
		if (this.doAllChildren)
		{
			base.gameObject.SetLayerRecursively(layer);
		}
		else
		{
			base.gameObject.layer = layer;
		}
	}

	[SortingLayer]
	public int normalLayer;

	[SortingLayer]
	public int glitchTimeLayer;

	public bool doAllChildren;
}
