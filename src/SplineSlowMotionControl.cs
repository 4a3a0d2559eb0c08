/*
 * Scales the input speed by how strongly a spline marker affects the controller's spline object.
 * It lerps from 1 at zero strength to speedMultiplier at full strength. wasInside makes the reset
 * to 1 happen once on leaving, so nothing is set while the object stays outside.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplineSlowMotionControl : MonoBehaviour
{
	[DefaultSelf(PropertyFlags.DISABLED)]
	public SplineMarker splineMarker;

	public StageTimeObjectController controller;

	private bool wasInside;

	public float speedMultiplier = 1f;

	private void Update()
	{
		if (splineMarker != null && controller != null)
		{
			float strengthOfObject = splineMarker.GetStrengthOfObject(controller.splineObject);
			if (strengthOfObject < float.Epsilon)
			{
				if (this.wasInside)
				{
					this.wasInside = false;
					this.SetTimeSpeedMultiplier(1f);
					return;
				}
			}
			else
			{
				// For example, speedMultiplier 0.25 and strength 0.5 give 1 + (0.25 - 1) * 0.5 =
				// 0.625; Mathf.Lerp clamps strength to 0..1.
				float speedMultiplier = Mathf.Lerp(1f, this.speedMultiplier, strengthOfObject);
				this.SetTimeSpeedMultiplier(speedMultiplier);
				this.wasInside = true;
			}
		}
	}

	private void SetTimeSpeedMultiplier(float speedMultiplier)
	{
		GardenInputManager.instance.SetInputSpeedMultiplier(speedMultiplier);
	}
}
