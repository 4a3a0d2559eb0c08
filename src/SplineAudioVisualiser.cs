/*
 * Draws an audio clip's waveform as gizmo lines along a spline, each sample a line across the
 * spline whose half-length is the absolute sample value. The clip's samples are read once and
 * cached until the clip's sample count changes. The number of lines is either fixed, or derived
 * from how many screen pixels one step along the spline covers near the centre of the current
 * view.
 */
using UnityEngine;

public class SplineAudioVisualiser : MonoBehaviour
{
	[DefaultSelf]
	public Spline spline;
	public AudioClip clip;
	public float speed = 1f;
	public Color gizmoColour = Color.green;
	public Vector3 upDirection = Vector3.up;
	public bool showUnitsPerScreenPixel = true;
	[DisabledProperty("showUnitsPerScreenPixel", false)]
	public int numSamples = 1000;
	[DisabledProperty("showUnitsPerScreenPixel", true)]
	public int sampleRounding = 500;

	[System.NonSerialized]
	float[] sampleData;
	const int MAX_SAMPLES = 16384;

	void OnDrawGizmos()
	{
		Gizmos.color = gizmoColour;
		if (clip != null)
		{
			if (sampleData == null || sampleData.Length != clip.samples)
			{
				sampleData = new float[clip.samples];
				clip.GetData(sampleData, 0);
			}
			// Overwrites the serialized count, so with pixel-based sampling the inspector shows
			// the last computed value.
			numSamples = GetNumSamples();
			if (numSamples > 0)
			{
				float interval = 1f / numSamples;
				for (int i = 0; i < numSamples; i++)
				{
					float t = i * interval;
					DrawSample(t);
				}
			}
		}
	}

	int GetNumSamples()
	{
		if (showUnitsPerScreenPixel)
		{
			Ray ray = Camera.current.ViewportPointToRay(Vector2.one * 0.5f);
			float t = spline.GetClosestPointParamToRay(ray);
			Vector3 pos0 = spline.GetPositionOnSpline(t);
			Vector3 pos1 = spline.GetPositionOnSpline(t + 1f/sampleRounding);
			Vector3 screenPos0 = Camera.current.WorldToScreenPoint(pos0);
			if (screenPos0.z > 0)
			{
				Vector3 screenPos1 = Camera.current.WorldToScreenPoint(pos1);
				float numPixelsPerSample = Vector3.Distance(screenPos0, screenPos1);
				if (MathUtils.IsValid(numPixelsPerSample))
				{
					return Mathf.Min(MAX_SAMPLES, Mathf.RoundToInt(numPixelsPerSample) * sampleRounding);
				}			
			}

			return 0;
		}
		else
		{
			return numSamples;
		}
	}

	void DrawSample(float param)
	{
		// Stride that snaps sample indices so roughly MAX_SAMPLES distinct samples are read; 50000
		// samples give 50000/16384 = 3 by integer division.
		int skip = Mathf.Max(1, Mathf.RoundToInt((float)(sampleData.Length / MAX_SAMPLES)));
		// Fraction of the spline the whole clip covers: clip.length * speed / 60 units of length,
		// converted using InverseLength.
		float timeLength = clip.length * speed / 60f * spline.InverseLength;
		int position = Mathf.RoundToInt(param * sampleData.Length) / skip * skip;
		float sampleScale = Mathf.Abs(ListUtils.GetClamped(sampleData, position));
		Vector3 pos = spline.GetPositionOnSpline(param * timeLength);
		Gizmos.DrawLine(pos - upDirection * sampleScale, pos + upDirection * sampleScale);
	}
}
