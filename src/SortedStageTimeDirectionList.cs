/*
 * Fixes the generic sorted list to StageTimeDirection for serialization.
 */
using System;

[Serializable]
public class SortedStageTimeDirectionList : SortedSplineObjectList<StageTimeDirection>
{
}
