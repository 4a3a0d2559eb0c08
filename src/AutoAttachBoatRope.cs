/*
 * In the editor, sets an empty MimicTransform target to the scene object named RopeName, but only
 * when that object lies within maxDistance of this object's parent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoAttachBoatRope : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.NONE)]
	public MimicTransform transformMimic;

	public string RopeName = "Rope_AttachPoint";

	public float maxDistance = 2f;

	private void OnEnable()
	{
		FixTransform();
	}

	[ContextMenu("FixTransform")]
	private void FixTransform()
	{
		// Returns at once in play mode, so the link is only made while editing.
		if (Application.isPlaying)
		{
			return;
		}
		if (transformMimic == null)
		{
			transformMimic = GetComponent<MimicTransform>();
		}
		// Goes no further when no MimicTransform is found or its target is already set.
		if (!(transformMimic != null) || !(transformMimic.target == null))
		{
			return;
		}
		GameObject gameObject = GameObject.Find(RopeName);
		// Distance is measured from the parent's position, not from this object.
		if (gameObject != null && Vector3.Distance(gameObject.transform.position, base.transform.parent.position) < maxDistance)
		{
			transformMimic.target = gameObject.transform;
		}
	}
}
