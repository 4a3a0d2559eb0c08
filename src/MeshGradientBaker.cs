/*
 * Asset that pairs source meshes with gradients and output meshes, and finds the output mesh for a
 * given source mesh.
 */
using UnityEngine;

public class MeshGradientBaker : ScriptableObject
{
	[System.Serializable]
	public class MeshGradient
	{
		public Mesh readMesh;

		public Gradient gradient;

		public Mesh writeMesh;
	}

	[CompactStruct(LabelTypes.All)]
	public MeshGradient[] meshes;

	public string appendMeshName = "_Clone";

	/// <summary>
	/// Checks the options in order and returns the writeMesh of the first one that matches a
	/// readMesh; returns null if nothing matches.
	/// </summary>
	public Mesh FindBestMesh(params Mesh[] options)
	{
		foreach (Mesh mesh in options)
		{
			if (mesh != null)
			{
				MeshGradient[] gradients = meshes;
				for (int j = 0; j < gradients.Length; j++)
				{
					MeshGradient meshGradient = gradients[j];
					if (meshGradient.readMesh == mesh)
					{
						return meshGradient.writeMesh;
					}
				}
			}
		}
		return null;
	}
}
