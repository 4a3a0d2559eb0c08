/*
 * Keeps one outline focus, built through the outline manager, on the interactive object that most
 * recently became interactive, and lets the global interact action activate it. Static events from
 * interaction zones, the input manager and interactive objects are subscribed in Awake and removed
 * in OnDestroy. A new focus tears down the previous one at once, while a zone that stops being
 * interactive fades the focus out only if the focus still targets that zone's object. During
 * character interaction animations the input speed is dipped, and it goes back to 1 when one
 * finishes.
 */
using UnityEngine;

using System;
using DG.Tweening;

[ExecuteInEditMode]
public class InteractiveGUI : MonoBehaviour
{
    public float soundFadeInDuration;
    public float soundFadeOutDuration;

    public InteractiveOutlineManager outlineManager;

    private InteractiveOutlineGroup focusedPair;
    private InteractionZoneBase focusZone;

    //hack slowing time when run checks through an edit counter
    private int editorInputHackCheckStack = 0;
    /// <summary>
    /// Input speed factor used while an interaction animation plays.
    /// </summary>
    public float dipSpeedDuringInput = 0.5f;
    public float dipSpeedLerpTime = 0.23f;

    private void Awake()
    {
        if(outlineManager == null)
        {
            outlineManager = this.GetOrAddComponent<InteractiveOutlineManager>();
        }
        InteractionZoneBase.OnBecomeInteractive += InteractionZone_OnBecomeInteractive;
        InteractionZoneBase.OnEndedInteractive += InteractionZone_OnEndedInteractive;
        InputManager.OnGlobalActionButton += InputManager_OnGlobalActionButton;
        InteractiveObject.OnBeganCharacterInteractionAnimation += InteractiveObject_OnBeganCharacterInteractionAnimation;
        InteractiveObject.OnFinishedCharacterInteractionAnimation += InteractiveObject_OnFinishedCharacterInteractionAnimation;
    }

    public void Start()
    {
        FixCamera();
    }

    private void OnDestroy()
    {
        InteractionZoneBase.OnBecomeInteractive -= InteractionZone_OnBecomeInteractive;
        InteractionZoneBase.OnEndedInteractive -= InteractionZone_OnEndedInteractive;
        InputManager.OnGlobalActionButton -= InputManager_OnGlobalActionButton;
        InteractiveObject.OnBeganCharacterInteractionAnimation -= InteractiveObject_OnBeganCharacterInteractionAnimation;
        InteractiveObject.OnFinishedCharacterInteractionAnimation -= InteractiveObject_OnFinishedCharacterInteractionAnimation;
    }

    private bool InputManager_OnGlobalActionButton(InputManager.Interaction interaction)
    {
        // Only the interact action, with a focus whose Activate succeeds, pops the focus and
        // returns true; anything else returns false.
        if (interaction == InputManager.Interaction.INTERACT && focusedPair != null && focusedPair.Activate())
        {
            focusedPair.Pop();
            return true;
        }
        return false;
    }

    private void InteractiveObject_OnBeganCharacterInteractionAnimation(InteractiveObject interactiveObj, Character character)
    {
        // Raised here and lowered in the finish handler, so it tracks how many interaction
        // animations are in progress.
        editorInputHackCheckStack++;
        GardenInputManager.instance.DipInputSpeed(dipSpeedDuringInput, dipSpeedLerpTime);
    }

    private void InteractiveObject_OnFinishedCharacterInteractionAnimation(InteractiveObject interactiveObj)
    {
        editorInputHackCheckStack--;
        GardenInputManager.instance.DipInputSpeed(1, dipSpeedLerpTime);
    }

    private void FinishInteraction()
    {
        if (focusedPair != null)
        {
            focusedPair.Finish();
        }
    }

    private void InteractionZone_OnBecomeInteractive(InteractionZoneBase zone, StageTimeObjectController controller)
    {
        //activate new interactable object
        CreateNewFocus(zone, zone.targetObject, controller);
    }

    private void InteractionZone_OnEndedInteractive(InteractionZoneBase zone, StageTimeObjectController controller)
    {
        // Compares target objects, so when a zone other than the focused one ends, the current
        // focus stays.
        if (focusedPair != null && focusedPair.interactable == zone.targetObject)
        {
            //no longer interactable, fade and pop focus
            FadeOutFocusedPair();
        }
    }

    private void CreateNewFocus(InteractionZoneBase zone, InteractiveObject interactable, StageTimeObjectController controller)
    {
        // Clearing first keeps at most one outline group alive.
        ClearFocusedPair();
        // && binds tighter than ||, so an EndBeacon always qualifies and a light bridge only when
        // highlightBothCharacters is set.
        if (interactable is EndBeacon || interactable is InteractiveLightBridge && (interactable as InteractiveLightBridge).highlightBothCharacters)
        {
            //focus and add character but only if lantern active
            if (SingletonMonoBehaviour<LanternController>.HasInstance())
            {
                focusedPair = outlineManager.CreateInteractiveOutline(interactable, controller, SingletonMonoBehaviour<LanternController>.instance.lantern, Character.Get(CharacterIdentifier.Frendt));
                focusZone = zone;
            }
            else
            {
                focusedPair = outlineManager.CreateInteractiveOutline(interactable, controller, Character.Get(CharacterIdentifier.Frendt));
                focusZone = zone;
            }
        }
        else if (controller != null && controller.IsLanternHolder())
        {
            focusedPair = outlineManager.CreateInteractiveOutline(interactable, controller, SingletonMonoBehaviour<LanternController>.instance.lantern);
            focusZone = zone;
        }
        else
        {
            focusedPair = outlineManager.CreateInteractiveOutline(interactable, controller);
            focusZone = zone;
        }
    }

    /// <summary>
    /// Gradual removal: the manager fades the group and removes it, unlike ClearFocusedPair.
    /// </summary>
    private void FadeOutFocusedPair()
    {
        if (focusedPair != null)
        {
            if (focusZone != null)
            {
                focusZone.ClearSelection();
                focusZone = null;
            }

            //tell focus group to fade out, destroy handles outline removal
            outlineManager.FadeOutAndRemoveOutlineGroup(focusedPair);

            focusedPair = null;
        }
    }

    /// <summary>
    /// Immediate removal: clears the zone selection, clears and finishes the outline, then removes
    /// the group without fading.
    /// </summary>
    private void ClearFocusedPair()
    {
        if (focusedPair != null)
        {
            if(focusZone != null)
            {
                focusZone.ClearSelection();
                focusZone = null;
            }

            focusedPair.ClearOutline();
            focusedPair.Finish();//trigger de-outline
            
            outlineManager.RemoveOutlineGroup(focusedPair);

            focusedPair = null;
        }
    }
    
    private bool IsButtonPressable()
    {
        return focusedPair != null && focusedPair.IsOn() && !focusedPair.IsPressed();
    }

    private void FixCamera()
    {
        if (Application.isPlaying)
        {
            Canvas myCanv = GetComponent<Canvas>();

            // Only in play mode, and only for a screen-space-camera canvas with no camera yet,
            // does it take the first child camera of CameraMain whose name contains "UI".
            if (myCanv != null && myCanv.renderMode == RenderMode.ScreenSpaceCamera && myCanv.worldCamera == null)
            {
                foreach (Camera cam in CameraMain.instance.childCameras)
                {
                    if (cam.name.Contains("UI"))
                    {
                        myCanv.worldCamera = cam;
                        break;
                    }
                }
            }
        }
    }
}
