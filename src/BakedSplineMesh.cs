/*
 * Stores serializable snapshots of a spline's nodes, its Spline settings and its SplineMesh
 * generation settings, next to a saved Mesh. NodeData, SplineMeshData and SplineData each have a
 * constructor that copies values out of a live object and a method that writes them back:
 * CreateNode builds a new node, and ApplyTo overwrites an existing component. The four serialized
 * fields at the end hold one such snapshot.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class BakedSplineMesh : MonoBehaviour
{
	/// <summary>
	/// Keeps the local, not world, transform, so a node rebuilt under another parent keeps its
	/// position relative to that parent.
	/// </summary>
	[System.Serializable]
	public struct NodeData
	{
		public Vector3 position;
		public Quaternion rotation;
		public float tension;

		public NodeData(SplineNode node)
		{
			this.position = node.transform.localPosition;
			this.rotation = node.transform.localRotation;
			this.tension = node.tension;
		}

		public SplineNode CreateNode(Spline parent)
		{
			// The name uses the parent's child count before the new node is attached, in four
			// digits; e.g. a parent with 3 children gives "Node0003".
			var node = new GameObject(string.Format("Node{0:0000}", parent.transform.childCount)).AddComponent<SplineNode>();
			// Passing false keeps the given local values instead of preserving world position; the
			// lines below then set them.
			node.transform.SetParent(parent.transform, false);
			node.transform.localPosition = this.position;
			node.transform.localRotation = this.rotation;
			// Scale is not captured, so it is reset to one.
			node.transform.localScale = Vector3.one;
			node.tension = this.tension;
			// Nodes are appended, so the order of CreateNode calls sets the spline's node order.
			parent.splineNodesArray.Add(node);
			return node;
		}
	}

	/// <summary>
	/// The constructor and ApplyTo copy the same fields one by one; a setting added to SplineMesh
	/// must be added to both to round-trip.
	/// </summary>
	[System.Serializable]
	public struct SplineMeshData
	{
		public Mesh startBaseMesh;
		public Mesh baseMesh;
		public Mesh endBaseMesh;
		public Mesh[] baseMeshOptions;
		public int segmentCount;
		public SplineMesh.UVMode uvMode;
		public Vector2 uvScale;
		public Vector2 xyScale;
		public bool highAccuracy;
		public SplineMesh.SplitMode splitMode;
		public float segmentStart;
		public float segmentEnd;
		public int splineSegment;
		public int randomSeed;

		public SplineMeshData(SplineMesh mesh)
		{
			startBaseMesh = mesh.startBaseMesh;
			baseMesh = mesh.baseMesh;
			endBaseMesh = mesh.endBaseMesh;
			// Only the array reference is copied, so the snapshot and the mesh share one array.
			baseMeshOptions = mesh.baseMeshOptions;
			segmentCount = mesh.segmentCount;
			uvMode = mesh.uvMode;
			uvScale = mesh.uvScale;
			xyScale = mesh.xyScale;
			highAccuracy = mesh.highAccuracy;
			splitMode = mesh.splitMode;
			segmentStart = mesh.segmentStart;
			segmentEnd = mesh.segmentEnd;
			splineSegment = mesh.splineSegment;
			randomSeed = mesh.randomSeed;
		}

		public void ApplyTo(SplineMesh mesh)
		{
			mesh.startBaseMesh = startBaseMesh;
			mesh.baseMesh = baseMesh;
			mesh.endBaseMesh = endBaseMesh;
			mesh.baseMeshOptions = baseMeshOptions;
			mesh.segmentCount = segmentCount;
			mesh.uvMode = uvMode;
			mesh.uvScale = uvScale;
			mesh.xyScale = xyScale;
			mesh.highAccuracy = highAccuracy;
			mesh.splitMode = splitMode;
			mesh.segmentStart = segmentStart;
			mesh.segmentEnd = segmentEnd;
			mesh.splineSegment = splineSegment;
			mesh.randomSeed = randomSeed;
		}
	}

	/// <summary>
	/// Field-for-field snapshot of Spline settings; as with SplineMeshData, the constructor and
	/// ApplyTo must list the same fields.
	/// </summary>
	[System.Serializable]
	public struct SplineData
	{
		public bool perNodeTension;
		public float tension;
		public Vector3 normal;
		public bool autoClose;
		public Spline.InterpolationMode interpolationMode;
		public Spline.RotationMode rotationMode;
		public Spline.TangentMode tangentMode;
		public Spline.NormalMode normalMode;
		public Spline.UpdateMode updateMode;
		public int interpolationAccuracy;

		public SplineData(Spline spline)
		{
			perNodeTension = spline.perNodeTension;
			tension = spline.tension;
			normal = spline.normal;
			autoClose = spline.autoClose;
			interpolationMode = spline.interpolationMode;
			rotationMode = spline.rotationMode;
			tangentMode = spline.tangentMode;
			normalMode = spline.normalMode;
			updateMode = spline.updateMode;
			interpolationAccuracy = spline.interpolationAccuracy;
		}

		public void ApplyTo(Spline spline)
		{
			spline.perNodeTension = perNodeTension;
			spline.tension = tension;
			spline.normal = normal;
			spline.autoClose = autoClose;
			spline.interpolationMode = interpolationMode;
			spline.rotationMode = rotationMode;
			spline.tangentMode = tangentMode;
			spline.normalMode = normalMode;
			spline.updateMode = updateMode;
			spline.interpolationAccuracy = interpolationAccuracy;
		}
	}

	/// <summary>
	/// The baked result and the settings and nodes it was built from.
	/// </summary>
	[SerializeField, ConstInEditor] public Mesh savedMesh;
	[SerializeField, ConstInEditor] NodeData[] splinesNodes;
	[SerializeField, ConstInEditor] SplineMeshData splineMeshData;
	[SerializeField, ConstInEditor] SplineData splineData;
}
