/*
 * Extension helpers for SplinePosition: offset arithmetic on the same spline, mapping local points
 * into the frame at a position, an end-of-spline check, and looking up a node's position on a
 * given spline.
 */
using UnityEngine;
using System;

public static class SplinePositionUtils {
        /// <summary>
        /// Matches the Comparison&lt;SplinePosition&gt; signature so it can be passed to sort
        /// methods.
        /// </summary>
        public static int Compare(SplinePosition A, SplinePosition B)
		{
			return A.CompareTo(B);
		}

		/// <summary>
		/// Moves relative to the current offset, whereas WithOffset below sets an absolute offset
		/// on the same spline.
		/// </summary>
		public static SplinePosition AddOffset(this SplinePosition pos, float offset)
		{
			return SplinePosition.WithOffset(pos.spline, pos.offset + offset);
		}

		public static SplinePosition WithOffset(this SplinePosition pos, float offset)
		{
			return SplinePosition.WithOffset(pos.spline, offset);
		}

		public static Vector3 TransformPoint(this SplinePosition pos, Vector3 point)
		{
			return pos.GetPosition() + pos.GetOrientation() * point;
		}

		public static Vector3 TransformPoint(this SplinePosition pos, Vector3 point, AxisMask axisMask)
		{
			return pos.GetPosition() + pos.GetRotation(axisMask) * point;
		}

		public static bool IsAtSplineEnd(this SplinePosition pos)
		{
			// An offset within 0.00001 of the spline length counts as the end.
			return MathUtils.Almost(pos.offset, pos.spline.Length, 0.00001f);
		}

        public static SplinePosition GetSplinePosition(this SplineNode node, Spline spline)
        {
            // A null spline, or one the node is not on, logs an error and returns
            // SplinePosition.undefined instead of throwing, so callers must check for that value.
            if (spline == null || !node.IsOnSpline(spline))
            {
                Debug.LogError(node.name + " has no position on " + (spline ? spline.name : "NULL_SPLINE"), node.gameObject);
                return SplinePosition.undefined;
            }
            return SplinePosition.WithParam(spline, node.Parameters[spline].PosInSpline);
        }

        /// <summary>
        /// Returns null when the positions are on different splines and cannot be ordered; equal
        /// offsets return false.
        /// </summary>
        public static bool? IsPositionBefore(this SplinePosition pos, SplinePosition other)
        {
            if(pos.spline == other.spline)
            {
                return pos.offset < other.offset;
            }

            return null;
        }
    }
