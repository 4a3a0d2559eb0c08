/*
 * Holds inspector links to a spline, the required controller and a sync marker; it has no
 * behaviour.
 */
using UnityEngine;

[RequireComponent(typeof(StageTimeObjectController))]
public class SplineJumpHelper : MonoBehaviour, IEditModeBehaviour
{
	[DefaultBestChild]
	public Spline spline;

	[DefaultSelf(PropertyFlags.NONE)]
	public StageTimeObjectController controller;

	public StageTimeSyncMarker syncMarker;
}
