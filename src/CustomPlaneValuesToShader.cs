/*
 * On start, reads the integers written in the mesh name and, if there are exactly four, writes two
 * scale values computed from them to shader properties on the material.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[ExecuteInEditMode]
public class CustomPlaneValuesToShader : MonoBehaviour
{
	public Material targetMaterial;

	public string u1ScalePropertyInShader = "_WorldScaleU1";

	public string v1ScalePropertyInShader = "_WorldScaleV1";

	private void Start()
	{
		if (targetMaterial == null)
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				// Edit mode uses sharedMaterial and play mode uses material, which in Unity gives
				// each renderer its own instance.
				targetMaterial = ((!Application.isPlaying) ? meshRenderer.sharedMaterial : meshRenderer.material);
			}
		}
		if (!(targetMaterial == null))
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			if (!(meshFilter != null))
			{
				return;
			}
			string meshName = ((!Application.isPlaying) ? meshFilter.sharedMesh.name : meshFilter.mesh.name);
			string pattern = "\\D+";
			// Splitting on runs of non-digits leaves only the digit groups; e.g. a name such as
			// Plane_4x2_8x6 yields 4, 2, 8 and 6, and the leading empty part is skipped.
			string[] parts = Regex.Split(meshName, pattern);
			List<int> numbers = new List<int>();
			foreach (string part in parts)
			{
				if (!string.IsNullOrEmpty(part))
				{
					int result = 0;
					if (int.TryParse(part, out result))
					{
						numbers.Add(result);
					}
				}
			}
			// With 4, 2, 8, 6 the ratios are 8/4 = 2 and 6/2 = 3, so U gets 4/2 = 2 and V gets 2/3
			// ≈ 0.67. Any other count of numbers leaves the material unchanged.
			if (numbers.Count == 4)
			{
				float uRatio = (float)numbers[2] / (float)numbers[0];
				float vRatio = (float)numbers[3] / (float)numbers[1];
				float width = numbers[0];
				float height = numbers[1];
				float value = width / uRatio;
				float value2 = height / vRatio;
				targetMaterial.SetFloat(u1ScalePropertyInShader, value);
				targetMaterial.SetFloat(v1ScalePropertyInShader, value2);
			}
		}
	}
}
