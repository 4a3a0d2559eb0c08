/*
 * Each frame, this finds the nearest lit Lantern or InteractiveIgnitable within radius of this
 * object and uses the result to set isBlocking on every volume in gatedVolume. The lantern and
 * ignitable arrays are gathered once in Start, so objects created later are never considered.
 * Entries destroyed since then are skipped by the null checks.
 */
using System;
using UnityEngine;

public class ProximityActivatedTrigger : MonoBehaviour
{
	private void Start()
	{
		this.ignitables = UnityEngine.Object.FindObjectsOfType<InteractiveIgnitable>();
		this.lanterns = UnityEngine.Object.FindObjectsOfType<Lantern>();
	}

	private void Update()
	{
		float nearestDistanceCharacterWithFire = this.GetNearestDistanceCharacterWithFire();
		// When nothing lit is in range, the distance is sqrt(float.MaxValue), about 1.8e19, so
		// this is false for any ordinary radius.
		bool fireIsNear = nearestDistanceCharacterWithFire < this.radius;
		// Blocked is the negated XOR of the two flags. With blockedByProximity false, the volumes
		// block while no lit source is near and open when one is. With it true, they block only
		// while a source is near.
		this.SetBlocked(!MathUtils.XOR(fireIsNear, this.blockedByProximity));
	}

	private void SetBlocked(bool blocked)
	{
		foreach (SceneGatedVolume.GatedVolume volume in this.gatedVolume.gatedVolumes)
		{
			volume.isBlocking = blocked;
		}
	}

	private float GetNearestDistanceCharacterWithFire()
	{
		float nearestSqr = float.MaxValue;
		foreach (Lantern lantern in this.lanterns)
		{
			if (!(lantern == null) && lantern.IsLit())
			{
				float sqrDistance = (lantern.transform.position - base.transform.position).sqrMagnitude;
				// Squared distances are compared to skip a square root per object: a radius of 3
				// compares against 9. A source must be strictly inside the radius to count.
				if (sqrDistance < this.radiusSq && sqrDistance < nearestSqr)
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
				if (sqrDistance < this.radiusSq && sqrDistance < nearestSqr)
				{
					nearestSqr = sqrDistance;
				}
			}
		}
		return Mathf.Sqrt(nearestSqr);
	}

	public float radiusSq
	{
		get
		{
			return this.radius * this.radius;
		}
	}

	private void OnDrawGizmosSelected()
	{
		// The gizmo is drawn only when the colour's alpha is above zero, so a fully transparent
		// colour hides it.
		if (this.gizmoColour.a > 0f)
		{
			Gizmos.color = this.gizmoColour;
			Gizmos.DrawWireSphere(base.transform.position, this.radius);
		}
	}

	public float radius;

	public Color gizmoColour;

	public bool blockedByProximity;

	[DefaultSelf(PropertyFlags.DISABLED)]
	public SceneGatedVolume gatedVolume;

	[NonSerialized]
	private InteractiveIgnitable[] ignitables;

	[NonSerialized]
	private Lantern[] lanterns;
}
