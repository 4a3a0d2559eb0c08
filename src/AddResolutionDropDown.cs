/*
 * Fills a dropdown with the screen's distinct resolutions plus configured extras and keeps its
 * selection on the current screen size. PopulateDropdown builds a width/height list sorted by
 * height and a parallel list of "W x H" labels. The picked option indexes straight into that list
 * to call Screen.SetResolution, keeping the current fullscreen mode. The selection is resynced on
 * enable, after populating and every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class ScreenResolution : IEquatable<ScreenResolution> 
{
	public int width;
	public int height;

	public ScreenResolution(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Equality is by width and height only, and List.Contains uses it below to drop duplicates.
	/// </summary>
	public bool Equals(ScreenResolution other)
	{
		if (this == null && other == null)
		{
			return true;
		}
		if (this != null && other != null)
		{
			return this.width == other.width && this.height == other.height;
		}
		return false;
	}

	public override string ToString ()
	{
		return width + " x " + height;
	}
}


public class AddResolutionDropDown : AddOptionsDropdown
{
	public List<ScreenResolution> alwaysAvailableResolutions = new List<ScreenResolution>();
	
	List<ScreenResolution> screenResolutions = new List<ScreenResolution>();
	List<string> resolutionNames = new List<string>();
	public override UnityEngine.UI.Selectable AddToMenu(Transform parentContainer)
	{
		if(dropdown != null)
		{
			GameObjectUtils.SafeDestroy(dropdown.gameObject);
		}
		
		dropdown = GameObjectUtils.CreateFromPrefab<MenuDropdown>(dropdownPrefab, parentContainer);
		
		dropdown.label.localisedString = title;

		return dropdown.dropdown;
	}
	
	public override UnityEngine.UI.Selectable GetSelectable()
	{
		return dropdown.dropdown;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		ForceSelectionToCurrentResolution();
	}

	public override void PopulateDropdown()
	{
		screenResolutions.Clear();
		resolutionNames.Clear();
		foreach(Resolution res in Screen.resolutions)
		{
			ScreenResolution converted = new ScreenResolution(res.width, res.height);
			// Screen.resolutions can list one size more than once, e.g. at different refresh
			// rates; those collapse into one entry.
			if(!screenResolutions.Contains(converted))
			{
				screenResolutions.Add(converted);
			}
		}

		//Add any resolutions defined as always available, as long as the screen supports a resolution at least as large
		// (or the screen reports no resolutions at all)
		for(int i = 0; i < alwaysAvailableResolutions.Count; i++)
		{
			ScreenResolution alwaysResolution = alwaysAvailableResolutions[i];
			if(!screenResolutions.Contains(alwaysResolution))
			{
				// An extra goes in only if some listed size is at least as wide and as tall: 1280
				// x 720 is added when 1920 x 1080 is listed, not when the largest is 1024 x 768.
				if(screenResolutions.Count > 0)
				{
					for(int j = 0; j < screenResolutions.Count; j++)
					{
						ScreenResolution current = screenResolutions[j];
						if(current.width >= alwaysResolution.width && current.height >= alwaysResolution.height)
						{
							screenResolutions.Add(alwaysResolution);
							break;
						}
					}
				}
				else
				{
					screenResolutions.Add(alwaysResolution);
				}
			}
		}

		// Sorts the list by height
		screenResolutions.Sort((x, y) => { return x.height - y.height;});
		
		// Labels are built after sorting, so option i and screenResolutions[i] describe the same
		// size.
		for(int i = 0; i < screenResolutions.Count; i++)
		{
			resolutionNames.Add(screenResolutions[i].ToString());
		}
		dropdown.dropdown.ClearOptions();
		dropdown.dropdown.AddOptions(resolutionNames);
		dropdown.dropdown.RefreshShownValue();

		ForceSelectionToCurrentResolution();
	}

	protected override void HandleOnValueChanged (int selectedOption)
	{
		ScreenResolution res = screenResolutions[selectedOption];
		Screen.SetResolution(res.width, res.height, Screen.fullScreen);
	}

	void ForceSelectionToCurrentResolution()
	{
		ScreenResolution current = new ScreenResolution(Screen.width, Screen.height);
		int selected = -1;

		for(int i = 0; i < screenResolutions.Count; i++)
		{
			if(screenResolutions[i].width == current.width && screenResolutions[i].height == current.height)
			{
				selected = i;
				break;
			}
		}		
		
		// If the current size isn't listed, the previous selection is kept.
		if(selected >= 0)
		{
			ForceSelection(selected);
		}
	}

	void Update()
	{
		ForceSelectionToCurrentResolution();
	}
}
