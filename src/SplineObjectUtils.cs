/*
 * Extension and static helpers that find spline objects, directions and noded geometry groups for
 * a spline, and tell whether a controller has passed a spline position. GetAllOnSpline scans every
 * active object of a type, keeps those on the spline and sorts them by position. The previous and
 * next lookups repeat that full scan on each call. Geometry group lookups search the spline and
 * its ancestors for a group that names that spline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SplineObjectUtils
{
	public static Vector3 GetPositionInfrontOfSplineObject(this SplineObject splineObject, float offset)
	{
		return splineObject.splinePosition.AddOffset(offset).GetPosition();
	}

	/// <summary>
	/// Lazy, so nothing runs until enumerated; a missing spline object or spline yields an empty
	/// sequence. The type test also admits subclasses of T.
	/// </summary>
	public static IEnumerable<T> AllDirectionsForController<T>(this StageTimeObjectController controller) where T : StageTimeDirection
	{
		if (controller.splineObject == null || controller.splineObject.spline == null)
		{
			yield break;
		}
		Spline spline = controller.splineObject.spline;
		foreach (StageTimeDirection direction in SplineNetworkManager.GetDirectionsOnSpline(spline))
		{
			if (direction is T)
			{
				yield return direction as T;
			}
		}
	}

	public static NodedGeometryGroup GetNodedGeometryGroup(this Spline spline)
	{
		NodedGeometryGroup[] componentsInParent = spline.GetComponentsInParent<NodedGeometryGroup>();
		for (int i = 0; i < componentsInParent.Length; i++)
		{
			NodedGeometryGroup nodedGeometryGroup = componentsInParent[i];
			if (nodedGeometryGroup.spline == spline)
			{
				return nodedGeometryGroup;
			}
		}
		return null;
	}

	public static CharacterIdentifier GetPreferredCharacter(this Spline spline)
	{
		// Same search as GetNodedGeometryGroup; gives Unknown when no group in the parent chain
		// names this spline.
		NodedGeometryGroup[] componentsInParent = spline.GetComponentsInParent<NodedGeometryGroup>();
		for (int i = 0; i < componentsInParent.Length; i++)
		{
			NodedGeometryGroup nodedGeometryGroup = componentsInParent[i];
			if (nodedGeometryGroup.spline == spline)
			{
				return nodedGeometryGroup.preferCharacter;
			}
		}
		return CharacterIdentifier.Unknown;
	}

	public static SplinePosition GetClosestSplinePosition(this Spline spline, Vector3 worldPosition)
	{
		float closestPointParam = spline.GetClosestPointParam(worldPosition, 3, 0f, 1f, 0.01f);
		return SplinePosition.WithParam(spline, closestPointParam);
	}

	public static bool IsAfterSplinePosition(this StageTimeObjectController controller, SplinePosition position)
	{
		// Checks in order the object's current offset, the start of the current period, then the
		// end of each earlier period; the first hit on the same spline decides, and each test is
		// strict. For example, if the object is now on another spline but an earlier period ended
		// on position.spline at offset 12, a position at offset 10 gives true.
		if (controller.splineObject.spline == position.spline && controller.splineObject.splineOffset > position.offset)
		{
			return true;
		}
		PeriodPointer periodPointer = controller.GetCurrentPeriodPointer();
		if (periodPointer.Current.spline == position.spline && periodPointer.Current.initial.offset > position.offset)
		{
			return true;
		}
		while (periodPointer.HasPrevious())
		{
			periodPointer = periodPointer.Previous;
			if (periodPointer.Current.spline == position.spline && periodPointer.Current.final.offset > position.offset)
			{
				return true;
			}
		}
		return false;
	}

	public static List<T> GetAllOnSpline<T>(Spline spline) where T : SplineObject
	{
		List<T> onSpline = new List<T>();
		if (spline != null)
		{
			T[] allObjects = UnityEngine.Object.FindObjectsOfType<T>();
			for (int i = 0; i < allObjects.Length; i++)
			{
				T splineObject = allObjects[i];
				if (splineObject.spline == spline)
				{
					onSpline.Add(splineObject);
				}
			}
		}
		// A null spline still reaches this sort and returns an empty list.
		onSpline.Sort(SplineObjectUtils.CompareSplinePositions<T>);
		return onSpline;
	}

	public static T GetPreviousOnSpline<T>(T splineObject) where T : SplineObject
	{
		List<T> allOnSpline = SplineObjectUtils.GetAllOnSpline<T>(splineObject.spline);
		int index = allOnSpline.IndexOf(splineObject);
		// Index 0 (first on the spline) and -1 (not found) both give null.
		if (1 <= index && index < allOnSpline.Count)
		{
			return allOnSpline[index - 1];
		}
		return null;
	}

	public static T GetNextOnSpline<T>(T splineObject) where T : SplineObject
	{
		List<T> allOnSpline = SplineObjectUtils.GetAllOnSpline<T>(splineObject.spline);
		int index = allOnSpline.IndexOf(splineObject);
		// The last object and a not-found object (-1 + 1 is 0, but -1 fails the first test) both
		// give null.
		if (0 <= index && index + 1 < allOnSpline.Count)
		{
			return allOnSpline[index + 1];
		}
		return null;
	}

	private static int CompareSplinePositions<T>(T x, T y) where T : SplineObject
	{
		return x.splinePosition.CompareTo(y.splinePosition);
	}
}
