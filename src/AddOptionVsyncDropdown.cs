/*
 * Keeps a dropdown in step with the VSync value held by the GraphicsQualityManager singleton. The
 * selection is resynced from the manager when the parent panel is about to show and whenever the
 * quality level changes. A user choice is written to the manager and then read back. The show hook
 * lives from Awake to OnDestroy; the quality hook is held only while enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AddOptionVsyncDropdown : AddOptionsDropdown
{
	[DefaultParentAttribute]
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
		ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.VSync);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		GraphicsQualityManager.OnQualityLevelChanged += HandleOnQualityLevelChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		
		GraphicsQualityManager.OnQualityLevelChanged -= HandleOnQualityLevelChanged;
	}
	
	void HandleOnQualityLevelChanged()
	{
		ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.VSync);
	}
	
    protected override void HandleOnValueChanged(int selection)
    {
		SingletonMonoBehaviour<GraphicsQualityManager>.instance.VSync = (VSync)selection;
		// Reading the value back makes the dropdown show what the manager holds, not just the
		// index that was picked.
		ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.VSync);
    }
}
