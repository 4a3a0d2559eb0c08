/*
 * Splits a spline at the fraction value. The on mesh spans 0 to value and the off mesh spans value
 * to 1, and an optional highlight object is placed at the split point.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Spline))]
public class HighlightSpline : MonoBehaviour
{
	public SplineMesh offMesh;
	public SplineMesh onMesh;
	public GameObject highlight;
	
	[Range(0,1)]
	public float value = .5f;

	public float meshSize = 1f;

	private Spline spline;

	private float prevRange = 0f;


	private void Start()
	{
		spline = GetComponent<Spline>();
	}

	private void Update()
	{
		// Work runs only when value changes. prevRange starts at 0, so a nonzero initial value
		// builds everything on the first frame.
		if (!Mathf.Approximately(prevRange, value))
		{
			if (onMesh != null)
			{
				// The segment count follows the covered length. A 20-unit spline at value 0.25
				// with meshSize 1 gives 5 on segments and 15 off segments.
				onMesh.segmentCount = Mathf.RoundToInt(spline.Length * value / meshSize);
				onMesh.segmentStart = 0;
				onMesh.segmentEnd = value;
			}

			if (offMesh != null)
			{
				offMesh.segmentCount = Mathf.RoundToInt(spline.Length * (1 - value) / meshSize);
				offMesh.segmentStart = value;
				offMesh.segmentEnd = 1;
			}

			if (highlight != null)
			{
				highlight.transform.position = spline.GetPositionOnSpline(value);
				highlight.transform.localRotation = spline.GetOrientationOnSpline(value);
			}

			prevRange = value;
		}
	}
}
