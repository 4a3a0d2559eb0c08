/*
 * Each frame, this tests whether any tracked transform's position lies inside triggerVolume, and
 * sets the isActivated flag of each listed ActivatedGameObject from the result. Because of
 * ExecuteInEditMode, it also runs in the editor.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[ExecuteInEditMode]
public class ProximityTriggerActivator : MonoBehaviour
{
	private void Update()
	{
		bool present = this.IsPresent();
		foreach (ProximityTriggerActivator.Activations activation in this.activations)
		{
			if (activation.go.activated != null)
			{
				// When turnOnWhenPresent is true, isActivated equals presence; when it is false,
				// isActivated is the inverse.
				activation.go.activated.isActivated = MathUtils.XOR(activation.turnOnWhenPresent, !present);
			}
		}
	}

	private bool IsPresent()
	{
		foreach (Transform transform in this.trackObjects)
		{
			if (GameObjectUtils.IsPositionInsideCollider(this.triggerVolume, transform.position))
			{
				return true;
			}
		}
		return false;
	}

	[DefaultSelf(PropertyFlags.DISABLED)]
	public Collider triggerVolume;

	public Transform[] trackObjects;

	public ProximityTriggerActivator.Activations[] activations;

	[Serializable]
	public struct Activations
	{
		public ActivatedGameObject go;

		public bool turnOnWhenPresent;
	}
}
