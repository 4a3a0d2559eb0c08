/*
 * Each frame, sets the scale to baseScale times 1 plus scaleAmount times the curve, sampled at
 * stage time divided by curveDuration. A duration of zero or less samples the curve at 0 instead.
 */
using UnityEngine;

public class ScaleOverTimeCurve : MonoBehaviour
{
	public float scaleAmount;

	public Vector3 baseScale = Vector3.one;
	public AnimationCurve curve = AnimationCurve.Linear(0,0,0,0);
	public float curveDuration = 1;
	public TimeType timeScale = TimeType.RealTime;

	private void Update()
	{
		float value;
		if (curveDuration > 0)
		{
			value = 1 + scaleAmount * curve.Evaluate(StageTimeManager.GetTime(timeScale) / curveDuration);
		}
		else
		{
			value = 1 + scaleAmount * curve.Evaluate(0);
		}
		transform.localScale = baseScale * value;
	}
}
