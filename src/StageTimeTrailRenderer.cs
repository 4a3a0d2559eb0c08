/*
 * Draws a trail of fixed length behind objToFollow in local space, driven by a chosen stage time
 * type rather than frame time. As that time moves forward, Update records interpolated positions
 * every timeStep, and when it moves backward it trims samples. UpdateLineRenderer then walks the
 * history from newest to oldest until lineLength is used up.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class StageTimeTrailRenderer : MonoBehaviour
{

	public Transform objToFollow;

	[DefaultSelf(PropertyFlags.DISABLED), SerializeField]
	private LineRenderer myLine;

	public List<Vector3> movementHistory;

	public float timeStep = 0.1f;
	public float distIncrement = 0.1f;
	public float lineLength = 1;
	public TimeType timeType;


	float creationTime;
	float lastFrameTime;

	void Start()
	{
		myLine = GetComponent<LineRenderer>();
		myLine.useWorldSpace = false;
		movementHistory = new List<Vector3>();
		Reset();
	}

	void Reset()
	{
		myLine.positionCount = 0;
		movementHistory.Add(objToFollow.localPosition);
	}

	void Update()
	{
		float timeDifference = TimeTypeUtils.GetTime(timeType) - lastFrameTime;
		if (timeDifference > timeStep)
		{
			Vector3 lastPos = movementHistory.Last();
			Vector3 thePos = objToFollow.localPosition;
			// Fills the gap with evenly spaced samples: a jump of 0.35 with timeStep 0.1 adds
			// points at 0.1/0.35, 0.2/0.35 and 0.3/0.35 of the way from the last sample.
			for (float t = timeStep; t < timeDifference; t += timeStep)
			{
				float normTime = t / timeDifference;
				movementHistory.Add(Vector3.Lerp(lastPos, thePos, normTime));
			}

			lastFrameTime = TimeTypeUtils.GetTime(timeType);
		}
		else if (timeDifference < -timeStep)
		{
			int numIterations = Mathf.CeilToInt(timeDifference / -timeStep);
			if (numIterations > 0)
			{
				// A rewind drops one sample per timeStep, rounded up, but always keeps the first
				// entry; a difference of -0.25 with step 0.1 removes ceil(2.5) = 3.
				int removeFrom = Mathf.Max(1, movementHistory.Count - numIterations);
				movementHistory.RemoveRange(removeFrom, movementHistory.Count - removeFrom);
			}
			lastFrameTime = TimeTypeUtils.GetTime(timeType);
		}


		UpdateLineRenderer();

	}

	void UpdateLineRenderer()
	{

		List<Vector3> positionList = new List<Vector3>();

		Vector3 currentPos = objToFollow.transform.localPosition;
		positionList.Add(currentPos);

		float currentLength = 0f;
		for (int i = movementHistory.Count - 1; i >= 0 && currentLength < lineLength; i--)
		{
			float newDistance = Vector3.Magnitude(movementHistory[i] - currentPos);
			float takeOff = lineLength - currentLength;
			// When the next sample would go past lineLength, the last segment is cut partway so
			// the total length equals lineLength.
			if (takeOff < newDistance)
			{
				float obtainedNormTime = (takeOff) / (float)newDistance;
				positionList.Add(Vector3.Lerp(currentPos, movementHistory[i], obtainedNormTime));
				Debug.LogFormat("Drew full length: {0}", takeOff);
				break;
			}
			else
			{
				positionList.Add(movementHistory[i]);
				currentLength += newDistance;
				currentPos = movementHistory[i];
			}
		}

		myLine.positionCount = positionList.Count;

		// The list runs from the object backwards through history, so it is reversed before being
		// handed to the line.
		myLine.SetPositions(positionList.ToReversedArray());
	}
}
