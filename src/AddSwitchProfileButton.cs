using UnityEngine;

/// <summary>
/// Manages the state/behaviour of the switch profile button.
/// </summary>
public class AddSwitchProfileButton : AddOptionsButton 
{
	public ShowHideCanvasManager canvasManager;

	[DefaultSelf]
	public CanvasGroupShowHideAnimator canvasParent;

	//Lifecycle methods.
	void Start()
	{
		// Falls back to the nearest ShowHideCanvasManager among the parents.
		if(canvasManager == null)
		{
			canvasManager = GetComponentInParent<ShowHideCanvasManager>();
		}

		if(canvasParent != null)
		{
			canvasParent.OnWillShow += CanvasParent_OnWillShow;
		}
	}

	void OnDestroy()
	{
		if(canvasParent != null)
		{
			canvasParent.OnWillShow -= CanvasParent_OnWillShow;
		}
	}

	void CanvasParent_OnWillShow()
	{
		//Show the control only on supported platforms
		button.gameObject.SetActive(Application.platform == RuntimePlatform.XboxOne);
	}

    public override void OnClickButton()
    {
        base.OnClickButton();
    }
}
