/*
 * Holds a menu row's label and a lazily found Dropdown.
 */
using UnityEngine;

public class MenuDropdown : MonoBehaviour
{
	[DefaultBestChild]
	public LocalisedUIText label;
	
	[SerializeField]
	UnityEngine.UI.Dropdown _dropdown;
	
	public UnityEngine.UI.Dropdown dropdown
	{
		get
		{
			// Searches children and caches the hit; if none is found, the search repeats on each
			// access.
			if (_dropdown == null)
			{
				_dropdown = GetComponentInChildren<UnityEngine.UI.Dropdown>();
			}
			
			return _dropdown;
		}
	}
}
