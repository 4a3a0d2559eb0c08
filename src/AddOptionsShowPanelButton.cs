/*
 * On click, asks a ShowHideCanvasManager to show one panel with a context string; it can hide its
 * button in the China build.
 */
using UnityEngine;

public class AddOptionsShowPanelButton : AddOptionsButton 
{
	public ShowHideCanvasManager canvasManager;
	public CanvasGroupShowHideAnimator panelToShow;
	public string context = string.Empty;


	public bool disableInMOC;
	
	public override void OnEnable()
	{
		base.OnEnable();

		// Checked on every enable, so the button is deactivated again each time in that build.
		if (disableInMOC && DemoBuildData.IsChinaBuild)
		{
			button.gameObject.SetActive(false);
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public override void OnClickButton()
	{
		base.OnClickButton();
		
		canvasManager.ShowPanel(panelToShow, context);
	}
}
