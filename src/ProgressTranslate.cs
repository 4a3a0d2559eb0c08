/*
 * Every frame, including in edit mode, places the object at startPosition plus offset scaled by
 * percent, clamped to 0..1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressTranslate : MonoBehaviour {

	public Vector3 startPosition;
	public Vector3 offset;

	[Range(0,1)]
	public float percent;

	void Update () {
		transform.localPosition = startPosition + offset * Mathf.Clamp01(percent);
	}
}
