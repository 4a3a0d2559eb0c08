/*
 * Holds a particle system, a shared mesh and a baker reference, and defines no behaviour of its
 * own.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class GetGradientMesh : MonoBehaviour, IEditModeBehaviour {

	[DefaultSelf(PropertyFlags.DISABLED)]
	public ParticleSystem particleSys;

	[ConstInEditor]
	public Mesh sharedMesh;
	public MeshGradientBaker baker;
}
