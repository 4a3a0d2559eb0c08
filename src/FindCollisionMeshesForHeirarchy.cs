/*
 * Holds settings only: a source asset, a name tag and a default scale.
 */
using UnityEngine;

public class FindCollisionMeshesForHeirarchy : MonoBehaviour
{
	public Object fileWithCollisionMeshies;

	public string collisionTag = "_Collision";

	public Vector3 defaultScale = Vector3.one;
}
