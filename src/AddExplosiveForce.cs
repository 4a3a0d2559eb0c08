/*
 * When enabled, applies one impulse explosion to the rigidbody parent of every collider inside
 * this object's SphereCollider on the chosen layers. It can first remove FixedJoint and HingeJoint
 * from those bodies. A body with several overlapping colliders receives one impulse per collider.
 */
using UnityEngine;

public class AddExplosiveForce : MonoBehaviour
{
	public float power = 10.0f;
	public float upwardsModifier = 3.0f;
	public bool breakJointsFirst;
	public bool usePowerAsAMultipleOfMass;
	public LayerMask collideLayer;

	void OnEnable()
	{
		var collider = GetComponent<SphereCollider>();

		if (collider != null)
		{
			var radius = collider.radius;
			var pos = transform.position;
			// The sphere uses the collider's own radius value at the transform's world position.
			Collider[] colliders = Physics.OverlapSphere(pos, radius, collideLayer.value);
			foreach (Collider c in colliders)
			{
				var rigidBody = c.GetComponentInParent<Rigidbody>();
				if (rigidBody != null)
				{
					Debug.LogFormat(rigidBody, " RIGIDBODY: explode + " + rigidBody);

					if (breakJointsFirst)
					{
						var fixedJoint = rigidBody.gameObject.GetComponent<FixedJoint>();
						if (fixedJoint != null)
						{
							// DestroyImmediate removes the joint within this call, so the impulse
							// below acts on a body that is already detached.
							DestroyImmediate(fixedJoint);
						}

						var hingeJoint = rigidBody.gameObject.GetComponent<HingeJoint>();
						if (hingeJoint != null)
						{
							DestroyImmediate(hingeJoint);
						}
					}
					if (usePowerAsAMultipleOfMass)
					{
						// Scaling by mass gives every body the same velocity change, e.g. mass 2
						// and power 10 give an impulse of 20.
						rigidBody.AddExplosionForce(rigidBody.mass * power, pos, radius, upwardsModifier,
							ForceMode.Impulse);
					}
					else
					{
						rigidBody.AddExplosionForce(power, pos, radius, upwardsModifier, ForceMode.Impulse);
					}
				}
			}
		}
	}
}
