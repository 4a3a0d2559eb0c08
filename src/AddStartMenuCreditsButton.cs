/*
 * Enables the credits button only when the finale garden is complete outside the China build; a
 * click loads that garden.
 */
using UnityEngine;

public class AddStartMenuCreditsButton : AddOptionsButton 
{
	public GardenData finaleGarden;
	
	void Start()
	{
		if (finaleGarden != null &&
			finaleGarden.IsComplete && 
		    DemoBuildData.IsChinaBuild == false)
		{
			button.button.interactable = true;
		}
		else
		{
			button.button.interactable = false;
			
			// Navigation is a struct, so copies are edited and assigned back; the neighbours are
			// linked so up/down skips this button, and both must be set.
			var nav = button.button.navigation;
			var above = nav.selectOnUp;
			var below = nav.selectOnDown;
			
			var aboveNav = above.navigation;
			var belowNav = below.navigation;

			aboveNav.selectOnDown = below;
			belowNav.selectOnUp = above;

			above.navigation = aboveNav;
			below.navigation = belowNav;

			if (DemoBuildData.IsChinaBuild)
			{
				button.button.gameObject.SetActive(false);
			}
		}
	}
	
	public override void OnClickButton()
	{
		GameLoadingScreen.LoadIntoGarden(finaleGarden);
		
		base.OnClickButton();
	}
}
