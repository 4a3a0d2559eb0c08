/*
 * Fixes the generic sorted list to SplineObject so Unity can serialize it.
 */
using System;
using UnityEngine;

[Serializable]
public class SortedSplineObjectList : SortedSplineObjectList<SplineObject>
{
}
