/*
 * A component marked IEditModeBehaviour that stores a serialized target Transform behind a plain
 * get/set property.
 */
using UnityEngine;

public class EditModeMirrorTransform : MonoBehaviour, IEditModeBehaviour
{
	[SerializeField]
	private Transform _targetTransform;

	public Transform targetTransform
	{
		get { return _targetTransform; }
		set
		{
			_targetTransform = value;
		}
	}
}
