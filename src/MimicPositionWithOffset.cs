/*
 * Every frame, in edit mode too, places this object at offset taken in the target's local space.
 * The offset therefore follows the target's rotation and scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MimicPositionWithOffset : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;

	private void Start()
	{
		UpdateTransform();
	}

	private void Update()
	{
		UpdateTransform();
	}

	public void UpdateTransform()
	{
		if (target == null)
			return;

		transform.position = target.TransformPoint(offset);
	}
}
