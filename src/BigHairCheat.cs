/*
 * Applies a global cheat toggle that enlarges and offsets a transform. While it is on, LateUpdate
 * adds the offsets to the pose captured in Start every frame, and turning it off restores that
 * pose through a static event.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BigHairCheat : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public Transform target;

	private static bool _enableMassiveHair;

	public Vector3 addScale = Vector3.zero;

	public Vector3 offsetPosition = Vector3.zero;

	public Quaternion offsetRotation = Quaternion.identity;

	private Vector3 startingScale;

	private Vector3 startingPosition;

	private Quaternion startingRotation;

	[field: NonSerialized]
	private static event Action<bool> OnToggledBigHair;

	public static bool EnableMassiveHair
	{
		get
		{
			return _enableMassiveHair;
		}
		set
		{
			_enableMassiveHair = value;
			EventExtensions.CallSafe(BigHairCheat.OnToggledBigHair, value);
		}
	}

	private void Start()
	{
		// The captured local pose is the base for every offset, so it must be read before the
		// cheat first applies.
		startingScale = target.localScale;
		startingPosition = target.localPosition;
		startingRotation = target.localRotation;
		OnToggledBigHair += new Action<bool>(HandleHairChange);
	}

	private void OnDestroy()
	{
		OnToggledBigHair -= new Action<bool>(HandleHairChange);
	}

	private void HandleHairChange(bool value)
	{
		if (!value)
		{
			target.localScale = startingScale;
			target.localPosition = startingPosition;
			target.localRotation = startingRotation;
		}
	}

	private void LateUpdate()
	{
		if (EnableMassiveHair)
		{
			// Adds to the base pose instead of accumulating, so repeated frames never drift.
			target.localScale = startingScale + addScale;
			target.localPosition = startingPosition + offsetPosition;
			// The offset multiplies on the right, so it rotates within the target's own starting
			// frame.
			target.localRotation = startingRotation * offsetRotation;
		}
	}
}
