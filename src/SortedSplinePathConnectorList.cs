/*
 * Keeps path connectors for one spline sorted by where each connector's node sits on that spline.
 * Add places an item in order through ListUtils.InsertOrdered, and UpdateSorting re-sorts the
 * whole list. IsValidSortedList checks that every node is present and on the spline and that
 * neighbours are in order. CompareFunc puts connectors that are off the spline before those on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SortedSplinePathConnectorList : IEnumerable<SplinePathConnector>, IEnumerable
{
	[SerializeField]
	public Spline spline;

	[SerializeField]
	private List<SplinePathConnector> list = new List<SplinePathConnector>();

	public int Count
	{
		get
		{
			return list.Count;
		}
	}

	public SplinePathConnector this[int index]
	{
		get
		{
			return list[index];
		}
	}

	public SortedSplinePathConnectorList(Spline spline)
	{
		this.spline = spline;
	}

	public void Add(SplinePathConnector item)
	{
		ListUtils.InsertOrdered(list, item, CompareFunc);
	}

	public void Clear()
	{
		list.Clear();
	}

	public bool Contains(SplinePathConnector item)
	{
		return list.Contains(item);
	}

	public bool Remove(SplinePathConnector item)
	{
		return list.Remove(item);
	}

	public void UpdateSorting()
	{
		list.Sort(CompareFunc);
	}

	public bool IsValidSortedList()
	{
		if (list.Count > 0 && (list[0].splineNode == null || !list[0].splineNode.IsOnSpline(spline)))
		{
			return false;
		}
		for (int i = 1; i < list.Count; i++)
		{
			if (list[i].splineNode == null || !list[i].splineNode.IsOnSpline(spline))
			{
				return false;
			}
			// Equal neighbours pass; only a decrease fails.
			if (CompareFunc(list[i - 1], list[i]) > 0)
			{
				return false;
			}
		}
		return true;
	}

	public int CompareFunc(SplinePathConnector a, SplinePathConnector b)
	{
		bool aOnSpline = a != null && a.splineNode != null && a.splineNode.IsOnSpline(spline);
		bool bOnSpline = b != null && b.splineNode != null && b.splineNode.IsOnSpline(spline);
		if (aOnSpline && bOnSpline)
		{
			return a.splineNode.GetSplinePosition(spline).CompareTo(b.splineNode.GetSplinePosition(spline));
		}
		// When at least one is off the spline, false sorts before true, so off-spline items go
		// first and two off-spline items compare equal.
		return aOnSpline.CompareTo(bOnSpline);
	}

	public IEnumerator<SplinePathConnector> GetEnumerator()
	{
		return list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return list.GetEnumerator();
	}
}
