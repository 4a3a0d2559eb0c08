/*
 * Binds a toggle to the manager's Reflections setting. The selection is set from the manager when
 * the panel is about to show or the quality level changes, and a toggle change is written back.
 */
using UnityEngine;

public class AddOptionsReflectionsToggle : AddOptionsToggle 
{
	[DefaultSelfAttribute]
	public CanvasGroupShowHideAnimator canvasParent;

	public void Awake()
	{
		if (canvasParent != null)
		{
			canvasParent.OnWillShow += HandleOnWillShow;
		}
	}

	void OnDestroy()
	{
		if (canvasParent != null)
		{
			canvasParent.OnWillShow -= HandleOnWillShow;
		}
	}

	public void HandleOnWillShow()
	{
		toggle.ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.Reflections);
	}

	void OnEnable()
	{
		toggle.OnToggleValueChanged += Toggle_OnToggleValueChanged;
		GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
	}

	void OnDisable()
	{
		toggle.OnToggleValueChanged -= Toggle_OnToggleValueChanged;
		GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
	}

	void HandleOnQualityLevelChanged()
	{
		toggle.ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.Reflections);
	}

	void Toggle_OnToggleValueChanged (int selected)
	{
		// The option index is cast straight to ReflectionQuality, so the toggle's option order has
		// to match the enum's order; the readback then shows the stored value.
		SingletonMonoBehaviour<GraphicsQualityManager>.instance.Reflections = (ReflectionQuality)selected;
		toggle.ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.Reflections);
	}
}
