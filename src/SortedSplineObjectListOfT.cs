/*
 * Keeps spline objects in a serialized list ordered by spline position, and answers offset queries
 * by linear scans that depend on that order. Add inserts a single object at its slot by offset.
 * AddRange merges through AddDisjoint, then drops nulls and re-sorts via UpdateSorting.
 * ComparisonFunc orders by spline position, then by sibling index under a shared parent, then by
 * hash code. IsSorted and Validate check that order, and Validate repairs a null or a misordering
 * when it finds one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SortedSplineObjectList<T> : IEnumerable<T>, IEnumerable where T : SplineObject
{
	[SerializeField]
	private List<T> list = new List<T>();

	public int Count
	{
		get
		{
			return list.Count;
		}
	}

	public T this[int index]
	{
		get
		{
			return list[index];
		}
	}

	/// <summary>
	/// Returns the first item whose offset is strictly greater, so an item exactly at the offset is
	/// skipped; null when no item lies past it.
	/// </summary>
	public T GetFirstAfterOffset(float offset)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].splineOffset > offset)
			{
				return list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Null when the list is empty or its first item lies after the offset; gives the last item
	/// when none lies after it.
	/// </summary>
	public T GetLastItemBeforeOffset(float offset)
	{
		if (list.Count == 0)
		{
			return null;
		}
		if (list[0].splineOffset > offset)
		{
			return null;
		}
		// With offsets 1, 3 and 5 and a query of 3, the scan stops at index 2 (5 > 3) and returns
		// the item at offset 3.
		for (int i = 1; i < list.Count; i++)
		{
			if (list[i].splineOffset > offset)
			{
				return list[i - 1];
			}
		}
		return list[list.Count - 1];
	}

	public void Add(T obj)
	{
		// A duplicate add is ignored; the Contains check makes each Add linear in the list size.
		if (!list.Contains(obj))
		{
			InsertOrdered(obj);
		}
	}

	public void AddRange(IEnumerable<T> objList)
	{
		list.AddDisjoint(objList);
		list.RemoveAll((T x) => x == null);
		UpdateSorting();
	}

	/// <summary>
	/// Same removal as Remove, but reports whether the object was present.
	/// </summary>
	public bool SafeRemove(T obj)
	{
		return list.Remove(obj);
	}

	public void Remove(T obj)
	{
		list.Remove(obj);
	}

	public void RemoveAt(int index)
	{
		list.RemoveAt(index);
	}

	public static int ComparisonFunc(T x, T y)
	{
		int positionOrder = x.splinePosition.CompareTo(y.splinePosition);
		if (positionOrder != 0)
		{
			return positionOrder;
		}
		// Equal positions fall back to hierarchy order when both objects share a parent, and to
		// hash codes otherwise, giving a tie-break for objects at the same position.
		if (x.transform.parent == y.transform.parent)
		{
			return x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex());
		}
		return x.GetHashCode().CompareTo(y.GetHashCode());
	}

	public void UpdateSorting()
	{
		list.RemoveAll((T x) => x == null);
		list.Sort(ComparisonFunc);
	}

	private void InsertOrdered(T obj)
	{
		// The slot is chosen by offset alone rather than by ComparisonFunc, so a new item goes
		// after every existing item with the same offset.
		int indexForParam = GetIndexForParam(obj.splinePosition.offset);
		list.Insert(indexForParam, obj);
	}

	private int GetIndexForParam(float offset)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].splinePosition.offset > offset)
			{
				return i;
			}
		}
		return list.Count;
	}

	public bool IsSorted()
	{
		if (list.Count > 0 && list[0] == null)
		{
			return false;
		}
		for (int i = 1; i < list.Count; i++)
		{
			if (list[i] == null)
			{
				return false;
			}
			// Uses <= 0, so two neighbours that compare equal count as unsorted; the order must be
			// strictly increasing.
			if (SortedSplineObjectList<T>.ComparisonFunc(list[i], list[i - 1]) <= 0)
			{
				return false;
			}
		}
		return true;
	}

	public T At(int index)
	{
		return list[index];
	}

	public int IndexOf(T splineObject)
	{
		return list.IndexOf(splineObject);
	}

	public bool Validate()
	{
		// Walks backwards so RemoveAt does not shift unvisited indices; it returns false after
		// removing one null, so any further nulls stay until a later call.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i] == null)
			{
				Debug.LogErrorFormat("Removing NULL from List<{0}>: {1}", new object[]
				{
					typeof(T).ToString(),
					list.PrintList(SortedSplineObjectList<T>.NullSafeItemToString, ", ", "[", "]")
				});
				list.RemoveAt(i);
				return false;
			}
		}
		if (!IsSorted())
		{
			Debug.LogErrorFormat("List<{0}> is NOT sorted - {1}", new object[]
			{
				typeof(T).ToString(),
				list.PrintList(SortedSplineObjectList<T>.ItemToString, ", ", "[", "]")
			});
			// Re-sorts after logging; UpdateSorting also drops any nulls.
			UpdateSorting();
			return false;
		}
		return true;
	}

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		return list.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return list.GetEnumerator();
	}

	/// <summary>
	/// Used only for the null report, where items may be null; ItemToString reads name without a
	/// null check.
	/// </summary>
	private static string NullSafeItemToString(T obj)
	{
		if (obj == null)
		{
			return "null";
		}
		return string.Format("[{0}:{1}]", obj.name, obj.splinePosition.ToString());
	}

	private static string ItemToString(T obj)
	{
		return string.Format("[{0}:{1}]", obj.name, obj.splinePosition.ToString());
	}
}
