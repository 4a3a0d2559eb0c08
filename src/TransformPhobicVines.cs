/*
 * Colours a vine's particles and sets its material properties. Each Update passes this component
 * to PerParticleDataHelper.UpdateColor with the vine data's colour channel. GetColor supplies a
 * colour sampled from a gradient by distance to the nearest of transformsToHideFrom, with the y
 * channel replaced by a height term. Update then fills a MaterialPropertyBlock from
 * visibilityAmount and solidificationAmount and applies it to the renderer. Vine data comes from
 * the serialized override or, when none is set, from the scene lighting settings.
 */
using System;
using UnityEngine;

public class TransformPhobicVines : MonoBehaviour, IPerParticleColorProvider
{
	[UnityEngine.SerializeField]
	private LightPhobicVineData useCustomLineData;

	[NonSerialized]
	private LightPhobicVineData _vineData;

	private LightPhobicVineData vineData
	{
		get
		{
			// The chosen data is cached on first read, so assigning useCustomLineData later has no
			// effect once _vineData is set.
			if (this._vineData == null)
			{
				if (this.useCustomLineData == null)
				{
					this._vineData = SceneLightingController.instance.settings.vineData;
				}
				else
				{
					this._vineData = this.useCustomLineData;
				}
			}
			return this._vineData;
		}
	}

	private void Start()
	{
	}

	private float GetDistanceFromPoint(Vector3 worldPos)
	{
		float nearestSqr = float.MaxValue;
		foreach (Transform transform in this.transformsToHideFrom)
		{
			nearestSqr = Mathf.Min(nearestSqr, Vector3.SqrMagnitude(transform.position - worldPos));
		}
		// With no transforms to hide from, this returns sqrt(float.MaxValue), about 1.8e19, rather
		// than infinity.
		return Mathf.Sqrt(nearestSqr);
	}

	public Vector4 GetColor(ParticleSystem particleSystem, ParticleSystem.Particle particle)
	{
		// Particle positions are converted to world space through this component's particle
		// system. The height below is measured from the transform of the system passed in as the
		// argument.
		Vector3 worldPos = this.particleSystem.transform.TransformPoint(particle.position);
		float distanceFromPoint = this.GetDistanceFromPoint(worldPos);
		float t = Mathf.Clamp01(this.gradientLerpRange.GetParam(distanceFromPoint));
		Vector4 color = this.vineData.particleDistanceGradient.Evaluate(t);
		float height = worldPos.y - particleSystem.transform.position.y;
		// The y channel is overwritten with the negated position of the height within heightRange.
		color.y = -this.heightRange.GetParam(height);
		return color;
	}

	public void Update()
	{
		// Nothing is updated when neither the override nor the lighting settings provide vine
		// data.
		if (this.vineData == null)
		{
			return;
		}
		if (this.particleSystem != null)
		{
			this.distanceGradient.UpdateColor(this.particleSystem, this.vineData.particleColourChannel, this);
		}
		if (this.properties == null)
		{
			this.properties = new MaterialPropertyBlock();
		}
		// The block is reused across frames and cleared first, so values from the previous frame
		// are not carried over.
		this.properties.Clear();
		MaterialBlockPropertyUtils.ApplyProperties(this.properties, this.vineData.lerpMaterialValues, this.visibilityAmount);
		MaterialBlockPropertyUtils.ApplyProperties(this.properties, this.vineData.solidPropertyAnimator, this.solidificationAmount);
		if (this.renderer != null)
		{
			this.renderer.SetPropertyBlock(this.properties);
		}
	}

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Renderer renderer;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public ParticleSystem particleSystem;

	[NonSerialized]
	private MaterialPropertyBlock properties;

	public Transform[] transformsToHideFrom;

	[Range(0f, 1f)]
	public float visibilityAmount;

	[Range(0f, 1f)]
	public float solidificationAmount;

	public FloatRange heightRange = new FloatRange(-1f, 1f);

	private PerParticleDataHelper distanceGradient = new PerParticleDataHelper();

	public FloatRange gradientLerpRange = new FloatRange(1f, 2f);
}
