/*
 * Each LateUpdate, copies the positions of the non-null connectTransforms, in order, into the
 * LineRenderer and then has an optional ScreenSpaceLines apply lineData. Null entries are skipped
 * and the rest packed together, so the point count can be less than the array length. Nothing is
 * updated while lineData or connectTransforms is null.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class SimpleVectorLineList : MonoBehaviour
{
	public Transform[] connectTransforms;
	[NonSerializedAttribute]
	private Vector3[] positions;
	public ConstellationLineData lineData;

	[DefaultSelf(PropertyFlags.DISABLED), SerializeField]
	private LineRenderer lineRenderer;

	[DefaultSelf(PropertyFlags.DISABLED), SerializeField]
	private ScreenSpaceLines screenSpaceLines;

	void Start()
	{
		if (lineRenderer == null)
		{
			lineRenderer = GameObjectUtils.GetOrAddComponent<LineRenderer>(this);
		}
	}

	void LateUpdate()
	{


		if (lineData != null && connectTransforms != null)
		{


			// The buffer is reallocated only when it is missing or too short, and is never shrunk.
			if (positions == null)
			{
				positions = new Vector3[connectTransforms.Length];
			}
			else if (positions.Length < connectTransforms.Length)
			{
				Array.Resize(ref positions, connectTransforms.Length);
			}

			int c = 0;
			for (int i = 0; i < connectTransforms.Length; i++)
			{
				Transform t = connectTransforms[i];
				if (t != null)
				{
					// In local space the points are taken in the line's own space.
					if (lineRenderer.useWorldSpace)
					{
						positions[c] = t.position;
					}
					else
					{
						positions[c] = transform.InverseTransformPoint(t.position);
					}
					c++;
				}
			}

			// c counts only the non-null transforms written: three slots with the middle one null
			// give two points.
			lineRenderer.positionCount = c;
			lineRenderer.SetPositions(positions);
			if (screenSpaceLines != null)
			{
				screenSpaceLines.ApplyLineData(lineData);
			}
		}
	}
}
