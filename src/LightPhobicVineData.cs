using UnityEngine;
using Rewired;
using UnityEngine.Rendering;

/// <summary>
/// Shared tuning asset for the vines' visual response to light and proximity.
/// </summary>
public class LightPhobicVineData : ScriptableObject
{
	[Header("Light Response")]
	public LerpMaterialBlockProperty[] lerpMaterialValues;

	[Header("R = White Overlay | B = Additive Warp | A = Alpha")]
	public Gradient particleDistanceGradient;

	public ParticleColourChannel particleColourChannel;

	/// <summary>
	/// solidValue is limited to the range 0 to 1 by the inspector attribute.
	/// </summary>
	[Header("Proximity Response")]
	[Range(0,1)]
	public float solidValue;

	public LerpMaterialBlockProperty[] solidPropertyAnimator;

	public float lerpTime = 0.2f;
	public TimeType lerpTimeScale = TimeType.RealTime; // the time scaling to use for the lerp

	public float solidLerpTime = 0.2f;
	public TimeType solidLerpTimeScale = TimeType.RealTime; // the time scaling to use for the lerp

	/// <summary>
	/// Distances are in world units; both lerp times are in seconds on their chosen time scale.
	/// </summary>
	public float gradientDistanceRange = 1f;
	public float addDistanceNearLight = 3f;
}
