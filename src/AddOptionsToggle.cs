/*
 * Builds a MenuToggle from a prefab and fills in its localised title and option labels; the
 * toggle's button is what both methods return.
 */
using UnityEngine;

public class AddOptionsToggle : AddOptionsComponent 
{
	public LocalisedString title;
	public LocalisedString[] options;
	public MenuToggle togglePrefab;
	[ConstInEditor]
	public MenuToggle toggle;
	
	public override UnityEngine.UI.Selectable GetSelectable()
	{
		return toggle.button;
	}
	
	public override UnityEngine.UI.Selectable AddToMenu(Transform parentContainer)
	{
		if(toggle != null)
		{
			GameObjectUtils.SafeDestroy(toggle.gameObject);
		}
		
		toggle = GameObjectUtils.CreateFromPrefab<MenuToggle>(togglePrefab, parentContainer);
		
		
		toggle.label.localisedString = title;
        // Bounded by both arrays: with 3 strings and a 2-option prefab only 2 are labelled, and
        // with fewer strings the rest keep their prefab text.
        for (int i = 0; i < options.Length && i < toggle.options.Length; i++)
        {
			toggle.options[i].label.localisedString = options[i];
        }


		return toggle.button;
	}	
}
