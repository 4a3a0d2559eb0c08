/*
 * Scales a transform uniformly by how close the nearest lit Lantern or InteractiveIgnitable is.
 * Inside hiddenRadius the scale is hidden. Between hiddenRadius and outerRadius it blends toward
 * the scale read in Start, and beyond outerRadius it is that starting scale. The candidate arrays
 * are collected once in Start, so later objects are not seen.
 */
using System;
using UnityEngine;

public class temp_ScaleNearCharacterWithFire : MonoBehaviour
{
	private void Start()
	{
		this.ignitables = UnityEngine.Object.FindObjectsOfType<InteractiveIgnitable>();
		this.lanterns = UnityEngine.Object.FindObjectsOfType<Lantern>();
		if (this.scaleMe == null)
		{
			this.scaleMe = base.transform;
		}
		// The starting local scale's x component overwrites the serialized defaultScale, and
		// Update applies that value to all three axes.
		this.defaultScale = this.scaleMe.transform.localScale.x;
	}

	private void Update()
	{
		float nearestDistanceCharacterWithFire = this.GetNearestDistanceCharacterWithFire();
		this.scaleMe.transform.localScale = Vector3.one * this.GetScaleForDistance(nearestDistanceCharacterWithFire);
	}

	private float GetScaleForDistance(float distance)
	{
		if (distance < this.hiddenRadius)
		{
			return this.hidden;
		}
		if (distance < this.outerRadius)
		{
			float fadeRange = this.outerRadius - this.hiddenRadius;
			// For example, hiddenRadius 0.5, outerRadius 5, hidden 0, defaultScale 1 and distance
			// 2.75 give t = 2.25 / 4.5 = 0.5, so the scale is 0.5.
			float t = Mathf.Clamp01((distance - this.hiddenRadius) / fadeRange);
			return Mathf.Lerp(this.hidden, this.defaultScale, t);
		}
		return this.defaultScale;
	}

	private float GetNearestDistanceCharacterWithFire()
	{
		float nearestSqr = float.MaxValue;
		foreach (Lantern lantern in this.lanterns)
		{
			if (!(lantern == null) && lantern.IsLit())
			{
				float sqrDistance = (lantern.transform.position - base.transform.position).sqrMagnitude;
				// Sources at or beyond outerRadius are ignored. With none in range, the result is
				// sqrt(float.MaxValue), which falls through to the default scale.
				if (sqrDistance < this.outerRadius * this.outerRadius && sqrDistance < nearestSqr)
				{
					nearestSqr = sqrDistance;
				}
			}
		}
		foreach (InteractiveIgnitable interactiveIgnitable in this.ignitables)
		{
			if (!(interactiveIgnitable == null) && interactiveIgnitable.IsLit())
			{
				float sqrDistance = (interactiveIgnitable.transform.position - base.transform.position).sqrMagnitude;
				if (sqrDistance < this.outerRadius * this.outerRadius && sqrDistance < nearestSqr)
				{
					nearestSqr = sqrDistance;
				}
			}
		}
		return Mathf.Sqrt(nearestSqr);
	}

	[DefaultSelf]
	public Transform scaleMe;

	public float defaultScale = 1f;

	public float hidden;

	public float hiddenRadius = 0.5f;

	public float outerRadius = 5f;

	public Color gizmoColour = Color.cyan;

	private InteractiveIgnitable[] ignitables;

	private Lantern[] lanterns;
}
