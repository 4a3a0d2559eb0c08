/*
 * Stores a named path as times paired with positions and samples a position at a given time by
 * linear interpolation between neighbouring keys.
 */
using System;
using UnityEngine;

[Serializable]
public class TrailData
{
	public string name;

	[SerializeField]
	private float[] _keys;

	[SerializeField]
	private Vector3[] _points;

	public int Count => _keys.Length;

	public float duration => _keys[_keys.Length - 1];

	public TrailData(float[] keys, Vector3[] points)
	{
		_keys = keys;
		_points = points;
	}

	public Vector3 Interpolate(float time)
	{
		// Guesses the segment as if the keys were evenly spaced, then steps back four keys as a
		// margin. With 100 keys over 10 s, time 5 starts the search at index 46.
		int startIndex = Mathf.Max(0, Mathf.FloorToInt(Count * time / duration) - 4);
		for (int i = startIndex; i < _keys.Length - 1; i++)
		{
			if (time < _keys[i + 1])
			{
				float keyInterval = _keys[i + 1] - _keys[i];
				float fraction = (time - _keys[i]) / keyInterval;
				return Vector3.Lerp(_points[i], _points[i + 1], fraction);
			}
		}
		// Times at or past the last key return the final point.
		return _points[_points.Length - 1];
	}
}
