/*
 * On every Update, including in edit mode, pins a SplineMesh's start and end to two spline
 * objects' positions plus offsets given in meters. It then sizes the segment count to the length
 * the mesh covers.
 */
using UnityEngine;



[ExecuteInEditMode] // to be able to see the result in edit mode
[RequireComponent(typeof(SplineMesh))]
public class SplineMeshMatchStartEndObjects : MonoBehaviour
{
	
	[DefaultSelfAttribute]
	public SplineMesh splineMesh;

	public SplineObject fromTarget;
	public float fromOffset;

	public SplineObject toTarget;
	public float toOffset;

	public float segmentsPerMeter = 1f;

	public void Update()
	{

		if(fromTarget != null)
		{
			// Multiplying by InverseLength turns the meter offset into a spline parameter.
			float offset = fromOffset * fromTarget.spline.InverseLength;
			splineMesh.segmentStart =  fromTarget.splinePosition.param + offset;
		}

		if(toTarget != null)
		{
			float offset = toOffset * toTarget.spline.InverseLength;
			splineMesh.segmentEnd =  toTarget.splinePosition.param + offset;
		}

		// Example: ends at 0.2 and 0.5 on a 40 m spline span 12 m, which gives 12 segments at one
		// per meter; 12.4 m rounds up to 13.
		float segmentDistance = (splineMesh.segmentEnd-splineMesh.segmentStart) * splineMesh.spline.Length;
		splineMesh.segmentCount = Mathf.CeilToInt(segmentDistance * segmentsPerMeter); 
	}
}
