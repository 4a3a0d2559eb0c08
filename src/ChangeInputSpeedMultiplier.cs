/*
 * While enabled, replaces the global forward and back input speed multipliers with this
 * component's values. It saves the previous values on enable and restores them on disable.
 */
using UnityEngine;


public class ChangeInputSpeedMultiplier : MonoBehaviour {

	public float forwardMultiplier = 1f;
	public float backMultiplier = 1f;


	float _forwardMultiplerBefore;
	float _backMultiplerBefore;


	void OnEnable() {
		_forwardMultiplerBefore = GlobalGameSettings.instance.forwardInputSpeedMultiplier;
		_backMultiplerBefore = GlobalGameSettings.instance.backInputSpeedMultiplier;

		GlobalGameSettings.instance.forwardInputSpeedMultiplier = forwardMultiplier;
		GlobalGameSettings.instance.backInputSpeedMultiplier = backMultiplier;
	}


	/// <summary>
	/// Restores the saved values. Overlapping instances must be disabled in reverse order of
	/// enabling, or a stale value ends up restored.
	/// </summary>
	void OnDisable() {
		GlobalGameSettings.instance.forwardInputSpeedMultiplier = _forwardMultiplerBefore;
		GlobalGameSettings.instance.backInputSpeedMultiplier = _backMultiplerBefore;
	}
}
