/*
 * Each frame, also in edit mode, sets modifyTransform's anchors to a centred box spanning
 * screenPercentage of each axis; e.g. 0.9 gives anchors 0.05 to 0.95.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugSafeArea : SingletonResource<DebugSafeArea>
{
	public RectTransform modifyTransform;
	[FloatFunction(FloatFunctionAttribute.FloatFunction.PERCENT)]
	public float screenPercentage = 0.9f;

	public void Update()
	{
		float areaPercentageOfTheScreen = (1.0f - screenPercentage) / 2.0f;
		modifyTransform.anchorMin = Vector2.one * areaPercentageOfTheScreen;
		modifyTransform.anchorMax = Vector2.one * (1.0f - areaPercentageOfTheScreen);
	}
}
