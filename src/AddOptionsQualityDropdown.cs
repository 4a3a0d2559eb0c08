/*
 * Ties a dropdown to the manager's GraphicsQuality setting: resynced when the parent panel is
 * about to show, written back on a user pick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AddOptionsQualityDropdown : AddOptionsDropdown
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
		ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.GraphicsQuality);
	}

    protected override void HandleOnValueChanged(int selection)
    {
		SingletonMonoBehaviour<GraphicsQualityManager>.instance.GraphicsQuality = (GraphicsQuality)selection;
		// The index is cast straight to GraphicsQuality, so option order must match enum order;
		// the selection is then reset to the stored value.
		ForceSelection((int)SingletonMonoBehaviour<GraphicsQualityManager>.instance.GraphicsQuality);
    }
}
