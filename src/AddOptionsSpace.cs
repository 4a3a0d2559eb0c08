/*
 * Puts a non-interactive spacer from a prefab into a menu container.
 */
using UnityEngine;

public class AddOptionsSpace : AddOptionsComponent 
{
	public GameObject spacePrefab;
	[ConstInEditor]
	public GameObject space;
	
	public override UnityEngine.UI.Selectable AddToMenu(Transform container)
	{
		// Destroying the old instance first means repeated AddToMenu calls leave only one spacer.
		if(space != null)
		{
			GameObjectUtils.SafeDestroy(space);
		}
		
		space = GameObjectUtils.CreateFromPrefab(spacePrefab, container);
		
		// No Selectable is returned, as a spacer has nothing to select.
		return null;
	}
	
	public override UnityEngine.UI.Selectable GetSelectable()
	{
		return null;
	}
}
