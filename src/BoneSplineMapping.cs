/*
 * Aims a chain of bones along a spline in the editor. Each bone is turned so its local axis points
 * from its nearest spline position toward a point a little further along the spline.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoneSplineMapping : MonoBehaviour
{
	public Transform[] txList;

	public Spline spline;

	public bool forceUpdate;

	public bool RESET;

	public Vector3 axis = Vector3.up;

	public float distanceAhead = 1f;

	/// <summary>
	/// Sets local rotation to identity on each bone in txList except the last.
	/// </summary>
	[ContextMenu("FitBonesOnSpline")]
	public void ResetTransforms()
	{
		int i = 0;
		while (i < txList.Length - 1)
		{
			Transform bone = txList[i];
			bone.localRotation = Quaternion.identity;
			i++;
		}
	}

	[ContextMenu("FitBonesOnSpline")]
	public void FitBonesOnSpline()
	{
		// The last bone is not rotated, because its only role is to give the look-ahead length for
		// the bone before it.
		for (int i = 0; i < txList.Length - 1; i++)
		{
			Transform bone = txList[i];
			Transform nextBone = txList[i + 1];
			Vector3 localPosition = nextBone.localPosition;
			// The look-ahead distance is the next bone's local offset length times distanceAhead;
			// e.g. a 0.5 offset with distanceAhead 2 looks 1 unit ahead.
			float dist = localPosition.magnitude * distanceAhead;
			SplinePosition parentSplinePosition = SplineObjectUtils.GetClosestSplinePosition(spline, bone.position);
			SplinePosition aheadPosition = SplinePositionUtils.AddOffset(parentSplinePosition, dist);
			Vector3 direction = aheadPosition.GetPosition() - parentSplinePosition.GetPosition();
			// Turns the bone's current world-space axis onto the spline direction; multiplying on
			// the left applies the turn in world space.
			Quaternion rotation = Quaternion.FromToRotation(bone.rotation * axis, direction);
			bone.rotation = rotation * bone.rotation;
		}
	}
}
