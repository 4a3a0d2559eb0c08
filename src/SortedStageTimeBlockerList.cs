/*
 * Fixes the generic sorted list to StageTimeBlocker for serialization.
 */
using System;

[Serializable]
public class SortedStageTimeBlockerList : SortedSplineObjectList<StageTimeBlocker>
{
}
