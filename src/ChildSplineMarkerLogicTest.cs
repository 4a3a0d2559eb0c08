/*
 * Runs in edit and play mode and needs a NodedGeometry on the same object. Every frame, while
 * testPoints is set, it passes each entry to FixController in array order. Each entry is a node
 * index, a character and a time offset.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(NodedGeometry))]
public class ChildSplineMarkerLogicTest : MonoBehaviour {

	[DefaultSelf(PropertyFlags.NONE)]
	public ChildSplineMarkers markers;

	[Serializable]
	public class ChildSplineTest
	{
		public int nodeIndex;
		public CharacterIdentifier character;
		public float timeOffset;
	}

	public ChildSplineTest[] testPoints;
	public float leeway = 0.5f;

	private void Update()
	{
		if (testPoints != null)
		{
			// A null testPoints array skips the loop. An empty array runs it zero times.
			for (int i = 0; i < testPoints.Length; i++)
			{
				FixController(testPoints[i]);
			}
		}
	}

	private void FixController(ChildSplineTest testPoint)
	{

	}
}
