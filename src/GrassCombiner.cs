using UnityEngine;

/// <summary>
/// If this is in the hierarchy, this script will make it a child of the CombineChildrenAFS component in the scene.
/// This is intended for Mesh Components that are supposed to be parented under a CombineChildrenAFS object.
/// </summary>
public class GrassCombiner : MonoBehaviour
{
	public CombineChildrenAFS combineParent;
	private void Start()
	{
		// Keeping the world position means reparenting does not move the mesh.
		if (combineParent != null)
		{
			transform.SetParent(combineParent.transform, true);
		}
	}
}
