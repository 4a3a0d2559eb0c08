/*
 * Calls SetToGlobal in every LateUpdate, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GrassScaleLock : MonoBehaviour
{
	private Vector3 prevScale;

	private void LateUpdate()
	{
		SetToGlobal();
	}

	private void SetToGlobal()
	{
	}
}
