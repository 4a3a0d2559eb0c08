/*
 * Extension methods that report where a spline node sits on the splines it belongs to. Membership
 * comes from the keys of the node's Parameters dictionary, and order comes from each spline's
 * splineNodesArray. CleanParameters drops keys that are destroyed or no longer list the node,
 * which keeps the two sources in step. The default-spline helpers use whichever key the dictionary
 * yields first, and give false or -1 when the node has none.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SplineNodeExtensions
{
	public static void CleanParameters(this SplineNode node)
	{
		// Keys are collected first and removed after the loop, because a dictionary cannot be
		// changed while it is being enumerated.
		List<Spline> parametersToRemove = new List<Spline>();
		foreach (Spline spline in node.Parameters.Keys)
		{
			// The spline can become null at runtime.
			if (!spline)
			{
				parametersToRemove.Add(spline);
			}
			// Make sure the SplineNode is actually in the splineNodesArray of the Spline, otherwise mark this parameter to be removed.
			else if (!spline.splineNodesArray.Contains(node))
			{
				parametersToRemove.Add(spline);
			}
		}

		// Remove the keys that were marked.
		foreach (Spline spline in parametersToRemove)
		{
			node.Parameters.Remove(spline);
		}
	}

	public static int GetSplineCount(this SplineNode node)
	{
		return node.Parameters.Count;
	}

	public static bool IsOnSpline(this SplineNode node, Spline spline)
	{
		return node.Parameters.ContainsKey(spline);
	}

	public static int GetIndexOnSpline(this SplineNode node, Spline spline)
	{
		// A null spline logs a warning and gives -1, which the first and last checks then treat as
		// neither.
		if (spline == null)
		{
			Debug.LogWarning(node.name + ": Cannot get an index for a null spline", node);
			return -1;
		}
		return spline.splineNodesArray.IndexOf(node);
	}

	public static bool IsFirstNodeOnSpline(this SplineNode node, Spline spline)
	{
		int index = node.GetIndexOnSpline(spline);
		return index == 0;
	}

	public static bool IsLastNodeOnSpline(this SplineNode node, Spline spline)
	{
		int index = node.GetIndexOnSpline(spline);
		return index == (spline.splineNodesArray.Count - 1);
	}

	public static SplineNode PreviousNodeOnSpline(this SplineNode node, Spline spline)
	{
		return node.PreviousNodeOnSpline(spline, 1);
	}

	public static SplineNode NextNodeOnSpline(this SplineNode node, Spline spline)
	{
		return node.NextNodeOnSpline(spline, 1);
	}

	public static SplineNode PreviousNodeOnSpline(this SplineNode node, Spline spline, int indexOffset)
	{
		// Example: a node at index 3 with offset 2 returns the node at index 1, while offset 4
		// gives -1 and returns null.
		int index = node.GetIndexOnSpline(spline) - indexOffset;
		if (index >= 0)
		{
			return spline.splineNodesArray[index];
		}
		return null;
	}

	public static SplineNode NextNodeOnSpline(this SplineNode node, Spline spline, int indexOffset)
	{
		// Example: a node at index 3 of a five-node spline with offset 1 returns index 4, while
		// offset 2 reaches 5 and returns null.
		int index = node.GetIndexOnSpline(spline) + indexOffset;
		if (index < spline.splineNodesArray.Count)
		{
			return spline.splineNodesArray[index];
		}
		return null;
	}

	/// <summary>
	/// On a one-node spline, index 0 is both first and last, so this returns true.
	/// </summary>
	public static bool IsFirstOrLastNodeOnSpline(this SplineNode node, Spline spline)
	{
		int index = node.GetIndexOnSpline(spline);
		return index == 0 || index == (spline.splineNodesArray.Count - 1);
	}


	/// <summary>
	/// Return the first Spline on this node, or null if it's not on any Spline.
	/// </summary>
	public static Spline GetDefaultSpline(this SplineNode node)
	{
		if (node.GetSplineCount() == 0)
			return null;

		// A dictionary does not promise any order, so the default spline is simply the first key
		// the enumerator yields. The count check above ensures MoveNext has an item.
		var enumerator = node.Parameters.GetEnumerator();
		enumerator.MoveNext();
		return enumerator.Current.Key;
	}

	/// <summary>
	/// Get the index on the default Spline, or -1 if the node is not on any Spline.
	/// </summary>
	public static int GetIndexOnDefaultSpline(this SplineNode node)
	{
		var defaultSpline = node.GetDefaultSpline();
		if (defaultSpline == null)
			return -1;

		return node.GetIndexOnSpline(defaultSpline);
	}

	public static bool IsFirstNodeOnDefaultSpline(this SplineNode node)
	{
		// Each default-spline wrapper returns false when the node is on no spline, instead of
		// passing null to the per-spline check.
		var defaultSpline = node.GetDefaultSpline();
		if (defaultSpline == null)
			return false;

		return node.IsFirstNodeOnSpline(defaultSpline);
	}

	public static bool IsLastNodeOnDefaultSpline(this SplineNode node)
	{
		var defaultSpline = node.GetDefaultSpline();
		if (defaultSpline == null)
			return false;

		return node.IsLastNodeOnSpline(defaultSpline);
	}

	public static bool IsFirstOrLastNodeOnDefaultSpline(this SplineNode node)
	{
		var defaultSpline = node.GetDefaultSpline();
		if (defaultSpline == null)
			return false;

		return node.IsFirstOrLastNodeOnSpline(defaultSpline);
	}
}
