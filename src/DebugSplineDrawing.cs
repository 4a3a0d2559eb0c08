/*
 * Builds debug meshes that draw a strip along part of a spline. Points are sampled at roughly even
 * spacing, and for each pair of neighbouring samples a quad is added that rises from the spline to
 * a height set by a callback, facing the current camera. The overloads without a height function
 * use a constant multiplier of one. CreateMeshOnSpline runs the same routine on a new mesh holder,
 * then builds the mesh and recalculates its normals.
 */
using UnityEngine;

public static class DebugSplineDrawing
{
	public delegate float GetHeightAtSplineParam(float param);

	public const float SPLINE_GIZMO_SPACING = 0.05f;

	public const float GIZMO_HEIGHT = 0.5f;

	/// <summary>
	/// Default height multiplier: every sample gets the full 0.5 unit height.
	/// </summary>
	private static GetHeightAtSplineParam DefaultHeightFunc => (float param) => 1f;

	public static void AddSplineSectionToMesh(this D.MeshHolder meshHolder, Spline spline, float fromOffset, float toOffset, Color colour, float spacing = 0.05f)
	{
		AddSplineSectionToMesh(meshHolder, spline, fromOffset, toOffset, colour, DefaultHeightFunc, spacing);
	}

	public static Mesh CreateMeshOnSpline(Spline spline, float fromOffset, float toOffset, Color colour, float spacing = 0.05f)
	{
		return CreateMeshOnSpline(spline, fromOffset, toOffset, colour, DefaultHeightFunc, spacing);
	}

	public static void AddSplineSectionToMesh(this D.MeshHolder meshHolder, Spline spline, float fromOffset, float toOffset, Color colour, GetHeightAtSplineParam heightFunc, float spacing = 0.05f)
	{
		if (!(spline == null) && !(spline.Length <= 0f))
		{
			// The two offsets may be given in either order; the section is always drawn from the
			// smaller to the larger.
			float minOffset = Mathf.Min(fromOffset, toOffset);
			float maxOffset = Mathf.Max(fromOffset, toOffset);
			// The step count is rounded to a whole number and the section is then divided evenly;
			// e.g. a section 1.0 long at spacing 0.05 gives 20 steps of 0.05, and 1.03 gives 21
			// steps of about 0.049.
			int steps = Mathf.RoundToInt((maxOffset - minOffset) / spacing);
			float step = (maxOffset - minOffset) / (float)steps;
			float inverseLength = 1f / spline.Length;
			Vector3 heightOffset = Vector3.up * 0.5f;
			// Starts one step in, so each quad joins the previous sample to the current one.
			for (float offset = minOffset + step; offset <= maxOffset; offset += step)
			{
				// Offsets are distances, divided by the spline length to get the 0 to 1 parameter;
				// heightFunc is called with the distance, not the parameter.
				Vector3 position = spline.GetPositionOnSpline(offset * inverseLength);
				Vector3 previousPosition = spline.GetPositionOnSpline((offset - step) * inverseLength);
				Vector3 top = position + heightOffset * heightFunc(offset);
				Vector3 previousTop = previousPosition + heightOffset * heightFunc(offset - step);
				meshHolder.AddQuadFacing(previousPosition, previousTop, position, top, colour, -Camera.current.transform.forward);
			}
		}
	}

	public static Mesh CreateMeshOnSpline(Spline spline, float fromOffset, float toOffset, Color colour, GetHeightAtSplineParam heightFunc, float spacing = 0.05f)
	{
		D.MeshHolder meshHolder = new D.MeshHolder();
		AddSplineSectionToMesh(meshHolder, spline, fromOffset, toOffset, colour, heightFunc, spacing);
		Mesh mesh = meshHolder.ConstructMesh();
		mesh.RecalculateNormals();
		return mesh;
	}
}
