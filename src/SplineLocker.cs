/*
 * Holds a spline and its nodes in place: when the isLocked checkbox turns on, it stores the world
 * position, rotation and local scale of the spline and of each node, and every Update while locked
 * writes those values back. The hidden _isLocked copy lets Update notice when the checkbox
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SplineLocker : MonoBehaviour
{
	public class LockedSplineData
	{
		public readonly Spline spline;

		public readonly Vector3 position;

		public readonly Quaternion rotation;

		public readonly Vector3 localScale;

		public LockedSplineData(Spline spline)
		{
			position = spline.transform.position;
			rotation = spline.transform.rotation;
			localScale = spline.transform.localScale;
			this.spline = spline;
		}
	}

	public class LockedSplineNodeData
	{
		public readonly SplineNode node;

		public readonly Vector3 position;

		public readonly Quaternion rotation;

		public readonly Vector3 localScale;

		public LockedSplineNodeData(SplineNode node)
		{
			position = node.transform.position;
			rotation = node.transform.rotation;
			localScale = node.transform.localScale;
			this.node = node;
		}
	}

	[SerializeField]
	[HideInInspector]
	private bool _isLocked;

	[SerializeField]
	[HideInInspector]
	private Spline targetSpline;

	[SerializeField]
	private List<LockedSplineNodeData> nodeData;

	[SerializeField]
	private LockedSplineData splineData;

	[Header("NOTE: Only lock the spline with the checkbox below:")]
	[SerializeField]
	private bool isLocked = true;

	private void OnEnable()
	{
		// Forces a mismatch, so the next Update takes a fresh snapshot if locked, rather than
		// reverting to an older one.
		_isLocked = !isLocked;
	}

	private void Update()
	{
		if (targetSpline == null)
		{
			targetSpline = GetComponent<Spline>();
			if (targetSpline == null)
			{
				return;
			}
			// Same forced mismatch, so a newly found spline gets its first snapshot.
			_isLocked = !isLocked;
		}
		if (_isLocked != isLocked)
		{
			_isLocked = isLocked;
			// A snapshot is taken only when locking turns on; unlocking keeps the old snapshot but
			// stops reverting.
			if (_isLocked)
			{
				CommitSplineNodes();
			}
		}
		if (_isLocked)
		{
			RevertToLastCommit();
		}
	}

	private void CommitSplineNodes()
	{
		splineData = new LockedSplineData(targetSpline);
		List<SplineNode> splineNodesArray = targetSpline.splineNodesArray;
		nodeData = new List<LockedSplineNodeData>();
		foreach (SplineNode node in splineNodesArray)
		{
			nodeData.Add(GetData(node));
		}
	}

	private void RevertToLastCommit()
	{
		// With no stored nodes, even the spline's own transform is left free, so a spline with
		// zero nodes is never held.
		if (nodeData == null || nodeData.Count == 0)
		{
			return;
		}
		splineData.spline.transform.position = splineData.position;
		splineData.spline.transform.rotation = splineData.rotation;
		splineData.spline.transform.localScale = splineData.localScale;
		// Walks backwards so RemoveAt does not skip the entry after a removed one.
		for (int i = nodeData.Count - 1; i >= 0; i--)
		{
			if (nodeData[i].node == null)
			{
				nodeData.RemoveAt(i);
			}
		}
		foreach (LockedSplineNodeData lockedNode in nodeData)
		{
			lockedNode.node.transform.position = lockedNode.position;
			lockedNode.node.transform.rotation = lockedNode.rotation;
			lockedNode.node.transform.localScale = lockedNode.localScale;
		}
	}

	private static LockedSplineNodeData GetData(SplineNode node)
	{
		return new LockedSplineNodeData(node);
	}
}
