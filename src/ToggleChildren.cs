/*
 * Sets every direct child active or inactive whenever isEnabled changes, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ToggleChildren : MonoBehaviour
{
	public bool isEnabled = true;

	/// <summary>
	/// Last applied state; because it starts false, the first Update applies the default true to
	/// all children.
	/// </summary>
	private bool _isEnabled;

	private void Update()
	{
		if (_isEnabled == isEnabled)
			return;
		_isEnabled = isEnabled;
		foreach (Transform item in base.transform)
		{
			item.gameObject.SetActive(_isEnabled);
		}
	}
}
