/*
 * Ties a component to a position on a spline and keeps its transform in step with it. Setting
 * splinePosition raises the static SplinePositionChanged event with the old position when the
 * value changes, and always refreshes the transform. The spline and splineOffset setters rebuild
 * the position through that setter. UpdateTransform copies relativeToNode's transform when one is
 * set and otherwise samples the spline. Play-mode linking prefers a SplineNode on the same object,
 * then snaps the position to the chosen node.
 */
using System.Diagnostics;
using UnityEngine;

[ExecuteInEditMode]
public class SplineObject : MonoBehaviour, IPlayModeBehaviour, IEditModeBehaviour, ISplinePositionAccessor
{
	public delegate void SplinePositionChangedEventHandler(SplineObject splineObject, SplinePosition previousPosition);

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static SplinePositionChangedEventHandler splinePositionChanged;

	public bool updatePositionEveryFrame;

	public PlacementMode placement;

	[SerializeField]
	private SplinePosition _splinePos;

	[ConstInEditor]
	public SplineNode relativeToNode;

	[SerializeField]
	private SplineObjectData _data;

	[SerializeField]
	[HideInInspector]
	public GizmoMode gizmoMode;

	[Space(10f)]
	[CompactInEditor("Gizmos", 0f, new string[] { "gizmoMode", "gizmoColor" })]
	public Color gizmoColor = new Color(1f, 0.6f, 0.2f, 1f);

	public AxisMask rotationMask = new AxisMask(false, true, false);

	public static event SplinePositionChangedEventHandler SplinePositionChanged
	{
		// Retries CompareExchange until no other thread replaced the delegate between the read and
		// the swap; remove uses the same loop.
		add
		{
			SplinePositionChangedEventHandler current = splinePositionChanged;
			SplinePositionChangedEventHandler expected;
			do
			{
				expected = current;
				current = System.Threading.Interlocked.CompareExchange(ref splinePositionChanged, expected + value, current);
			}
			while (current != expected);
		}
		remove
		{
			SplinePositionChangedEventHandler current = splinePositionChanged;
			SplinePositionChangedEventHandler expected;
			do
			{
				expected = current;
				current = System.Threading.Interlocked.CompareExchange(ref splinePositionChanged, expected - value, current);
			}
			while (current != expected);
		}
	}

	public bool CanEditPosition()
	{
		return placement == PlacementMode.Spline;
	}

	public SplinePosition splinePosition
	{
		get
		{
			return _splinePos;
		}
		set
		{
			// Listeners hear only real changes, but UpdateTransform runs even for an unchanged
			// value, so assigning the same position forces a transform refresh.
			if (_splinePos != value)
			{
				SplinePosition previousPosition = _splinePos;
				_splinePos = value;
				if (splinePositionChanged != null)
				{
					splinePositionChanged(this, previousPosition);
				}
			}
			UpdateTransform();
		}
	}

	public Spline spline
	{
		get
		{
			return splinePosition.spline;
		}
		set
		{
			// Keeps the current offset and swaps only the spline; assigning the same spline does
			// nothing, not even a transform refresh.
			if (splinePosition.spline != value)
			{
				splinePosition = SplinePosition.WithOffset(value, splineOffset);
			}
		}
	}

	public float splineOffset
	{
		get
		{
			return splinePosition.offset;
		}
		set
		{
			if (splinePosition.offset != value)
			{
				splinePosition = SplinePosition.WithOffset(spline, value);
			}
		}
	}

	public SplineObjectData data
	{
		get
		{
			return _data;
		}
	}

	public Quaternion GetRotation()
	{
		return splinePosition.GetRotation(rotationMask);
	}

	public Vector3 GetPosition()
	{
		return splinePosition.GetPosition();
	}

	public virtual void PlayMode_Initialise()
	{
		UpdateTransform();
	}

	public virtual void PlayMode_Link()
	{
		// A SplineNode on this object takes precedence over any assigned relativeToNode.
		SplineNode ownNode = GetComponent<SplineNode>();
		if (ownNode != null)
		{
			relativeToNode = ownNode;
		}
		if (relativeToNode != null)
		{
			splinePosition = SplinePositionUtils.GetSplinePosition(relativeToNode, spline);
		}
	}

	public virtual void PlayMode_Update()
	{
		if (updatePositionEveryFrame)
		{
			UpdateTransform();
		}
	}

	public void UpdateTransform()
	{
		if (relativeToNode != null)
		{
			// Skipped when the node is on this object, which would copy the transform onto itself.
			// Position is copied as is; rotation passes through rotationMask.
			if (base.transform != relativeToNode.transform)
			{
				base.transform.SetPositionAndRotation(relativeToNode.transform.position, AxisMask.Mask(rotationMask, relativeToNode.transform.rotation));
			}
		}
		else
		{
			base.transform.SetPositionAndRotation(GetPosition(), GetRotation());
		}
	}

	public void ShiftOntoSpline(Spline spline)
	{
		// Snaps to the spline parameter closest to the current world position; setting
		// splinePosition then moves the transform there and notifies listeners.
		float closestPointParam = spline.GetClosestPointParam(base.transform.position, 2, 0f, 1f, 0.01f);
		splinePosition = SplinePosition.WithParam(spline, closestPointParam);
	}
}
