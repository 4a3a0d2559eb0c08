/*
 * Switches a TV-like setup between NOISE, StephMode and SecretGameMode each frame, depending on
 * which spline marker's range contains the glitch controller's spline object. The state setter
 * acts only on change. It activates the matching StateData's interaction zone and objects, and its
 * visibility too unless a marker condition is set, and deactivates the other. It then enables the
 * hose puzzle only in StephMode and the lantern swapper only in SecretGameMode. Start applies
 * NOISE and then disables the component, so Update runs only after the act becomes activateInAct.
 * When onlySwapStephWhenCharacterPastMarker is set, Update instead shows the active state's
 * visibility only once the character is past that marker on the same spline.
 */
using System;
using UnityEngine;

public class StephSwapper : MonoBehaviour
{
    [Serializable]
    public struct StateData
    {
        public InteractionZone interactionZone;
        public ToggleRendererVisibility visibility;
        public GameObject[] enabled;

        public void SetActive(bool active, bool doVisibility)
        {
            interactionZone.isActivated = active;

            if (doVisibility)
            {
                visibility.isActivated = active;
            }

            // Walks the array from its last element down to the first.
            for (int i = enabled.Length; i > 0;)
            {
                i--;
                enabled[i].SetActive(active);
            }
        }
    }

    public StageTimeObjectController glitchController;
    public SplineMarker stephIsActive;
    public SplineMarker secretIsActive;
    public SplineObject onlySwapStephWhenCharacterPastMarker;
    public SplineObject characterToBePastMarker;

    public Act activateInAct = Act.Act2;

    public StateData steph;
    public StateData secretSteph;

    public enum TVState { NOISE, StephMode, SecretGameMode, uninitialised }
    /// <summary>
    /// Starts outside the enum's named values, so the first assignment in Start always counts as a
    /// change and applies NOISE.
    /// </summary>
    public TVState _state = (TVState)(-1);

    public SnapLanternToNewHolder lanternSwapper;

    public PlayMakerFSM hosePuzzle;

    public TVState state
    {
        set
        {
            if (_state != value)
            {
                _state = value;

                steph.SetActive(_state == TVState.StephMode, onlySwapStephWhenCharacterPastMarker == null);
                secretSteph.SetActive(_state == TVState.SecretGameMode, onlySwapStephWhenCharacterPastMarker == null);

                hosePuzzle.enabled = _state == TVState.StephMode;
                lanternSwapper.isActivated = _state == TVState.SecretGameMode;
            }
        }
        get { return _state; }
    }

    private void Start()
    {
        state = TVState.NOISE;

        ActManager.OnActChanged += ActManager_OnActChanged;

        // Update stays off until the handler re-enables the component in activateInAct.
        enabled = false;

        // Forces visibility off at start, including the case where the setter left visibility
        // alone because the marker condition is in use.
        steph.visibility.isActivated = false;
        secretSteph.visibility.isActivated = false;
    }

    void OnDestroy()
    {
        ActManager.OnActChanged -= ActManager_OnActChanged;
    }

    private void ActManager_OnActChanged(Act obj)
    {
        if (obj == activateInAct)
        {
            enabled = true;
            // Unsubscribes after the first match, so later act changes no longer re-enable the
            // component.
            ActManager.OnActChanged -= ActManager_OnActChanged;
        }
    }

    private void Update()
    {
        if (onlySwapStephWhenCharacterPastMarker != null)
        {
            // The character counts as past the marker only on the same spline and with a strictly
            // larger splineOffset.
            if ((characterToBePastMarker.spline == onlySwapStephWhenCharacterPastMarker.spline) && (characterToBePastMarker.splineOffset > onlySwapStephWhenCharacterPastMarker.splineOffset))
            {
                steph.visibility.isActivated = (state == TVState.StephMode);
                secretSteph.visibility.isActivated = (state == TVState.SecretGameMode);
            }
            else
            {
                steph.visibility.isActivated = false;
                secretSteph.visibility.isActivated = false;
            }
        }

        // If both ranges contain the object, stephIsActive takes priority.
        if (stephIsActive.IsInRange(glitchController.splineObject))
        {
            state = TVState.StephMode;
        }
        else if (secretIsActive.IsInRange(glitchController.splineObject))
        {
            state = TVState.SecretGameMode;
        }
        else
        {
            state = TVState.NOISE;
        }
    }
}
