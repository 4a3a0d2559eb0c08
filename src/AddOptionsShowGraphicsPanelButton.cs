/*
 * Adds nothing to the base show-panel button; OnEnable only defers to it.
 */
using UnityEngine;

public class AddOptionsShowGraphicsPanelButton : AddOptionsShowPanelButton 
{
	public override void OnEnable()
	{
		base.OnEnable();
	}
}
