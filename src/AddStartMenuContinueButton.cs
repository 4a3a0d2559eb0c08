/*
 * Builds the standard button and, when a start menu is set, gives it the created Button as its
 * newGameButton.
 */
using UnityEngine;

public class AddStartMenuContinueButton : AddOptionsButton 
{
	public IntroStartMenu startMenu;

	public override UnityEngine.UI.Selectable AddToMenu(Transform parentContainer)
	{
		UnityEngine.UI.Selectable selectable = base.AddToMenu(parentContainer);
		if (button != null &&
		    startMenu != null)
		{
			startMenu.newGameButton = button.button;
		}

		return selectable;
	}
}
