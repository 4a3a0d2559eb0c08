using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script is for combining meshes that are super common. For example,
/// a level that is made with prefabs with all the same "pipe segment" mesh that share a material.
/// This script finds all the "pipe segments" and combines them into 1 object. (Any children objects
/// with the same mesh and material will be combined together into 1 object to save drawcalls.)
/// </summary>
[ExecuteInEditMode]
public class ChildMeshCombiner : MonoBehaviour
{
	public MeshRenderer getAllChildrenMatchingThis;

	public bool bakeMyMesh;
	public bool saveMesh;
	public Mesh writeToMesh;
	public GameObject combinedMesh;
	
	/// <summary>
	/// Renderers match only when their shared materials are equal in order, and either both lack
	/// RendererMaterialProperties or both have the same property sets in any order. If only one of
	/// them has the component, they do not match.
	/// </summary>
	private bool CanCombine(MeshRenderer A, MeshRenderer B)
	{
		bool matched = ListUtils.ListEquals(A.sharedMaterials, B.sharedMaterials);

		if (matched)
		{
			RendererMaterialProperties matProp_A = A.GetComponent<RendererMaterialProperties>();
			RendererMaterialProperties matProp_B = B.GetComponent<RendererMaterialProperties>();
			if (matProp_A == null && matProp_B == null)
			{
				return true;
			}
			if (matProp_A != null && matProp_B != null)
			{
				return ListUtils.ScrambledEquals(matProp_A.properties, matProp_B.properties) && ListUtils.ScrambledEquals(matProp_A.lerpProperties, matProp_B.lerpProperties);
			}
		}
		return false;
	}

	public bool SAVE_DRAWCALLS = true;

	public List<MeshRenderer> matchingChildren = new List<MeshRenderer>();

}
