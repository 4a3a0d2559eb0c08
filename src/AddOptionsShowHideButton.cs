/*
 * Swaps one set of animated panels for another on click, and swaps them back from an optional back
 * button. Showing passes a context string and a completion callback that moves focus: to the back
 * button on entry, and back to this button on return. The back button's listener is added in
 * OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AddOptionsShowHideButton : AddOptionsButton
{
    /// <summary>
    /// Both arrays are walked with foreach, so each must be non-null, even if empty.
    /// </summary>
    public CanvasGroupShowHideAnimator[] panelsToShow;
    public CanvasGroupShowHideAnimator[] panelsToHide;
    public string openPanelContext;
    public string backButtonContext;

    [Infobox("[Optional] - A button to close the shown panel")]
    public Button backButton;
    
    public override void OnEnable()
    {
        base.OnEnable();
		
		if (backButton != null)
		{
            backButton.onClick.AddListener(OnClickedBackButton);
		}
	}
	
    public override void OnDisable()
    {
        base.OnDisable();
		
		if (backButton != null)
		{
        	backButton.onClick.RemoveListener(OnClickedBackButton);
		}
	}
    
    public override void OnClickButton()
    {
        base.OnClickButton();
        
        // The same callback is handed to every shown panel.
        ShowPanels(panelsToShow, openPanelContext, OnEnteredSubMenu);
        HidePanels(panelsToHide);
    }
    
    public void OnClickedBackButton()
    {
        // Mirror of OnClickButton: the hidden set is shown again with the back context, and the
        // shown set is hidden.
        ShowPanels(panelsToHide, backButtonContext, OnExitedSubMenu);
        HidePanels(panelsToShow);
    }

    void OnEnteredSubMenu()
    {
        if (backButton != null)
        {
            backButton.Select();
        }
    }

    void OnExitedSubMenu()
    {
        button.button.Select();
    }

    void ShowPanels(CanvasGroupShowHideAnimator[] panelsToShow, string context, Action onFinished = null)
    {
        foreach (CanvasGroupShowHideAnimator panel in panelsToShow)
        {
            panel.Show(context, onFinished);
        }
    }

    void HidePanels(CanvasGroupShowHideAnimator[] panelsToHide, Action onFinished = null)
    {
        foreach (CanvasGroupShowHideAnimator panel in panelsToHide)
        {
            panel.Hide(onFinished);
        }
    }
}
