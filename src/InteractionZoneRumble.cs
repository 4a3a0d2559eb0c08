/*
 * Plays a one-shot rumble when the player enters or leaves certain interaction zones. It listens
 * to two static InteractionZoneBase events. Each handler asks IsRumbleInteractionZone whether the
 * zone's target is one of the listed interactive types, and if so plays the enter or exit effect
 * from the RumbleManager singleton.
 */
using UnityEngine;

public class InteractionZoneRumble : MonoBehaviour
{
	private void Awake()
	{
		// The events are static, so these handlers stay attached until OnDestroy removes them.
		InteractionZoneBase.OnBecomeInteractive += HandleOnBecomeInteractive;
		InteractionZoneBase.OnEndedInteractive += HandleOnEndedInteractive;
	}

	private void OnDestroy()
	{
		InteractionZoneBase.OnBecomeInteractive -= HandleOnBecomeInteractive;
		InteractionZoneBase.OnEndedInteractive -= HandleOnEndedInteractive;
	}

	private void HandleOnBecomeInteractive(InteractionZoneBase interactionZone, StageTimeObjectController controller)
	{
		if (IsRumbleInteractionZone(interactionZone))
		{
			SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.enterInteractionZone);
		}
	}

	private void HandleOnEndedInteractive(InteractionZoneBase interactionZone, StageTimeObjectController controller)
	{
		if (IsRumbleInteractionZone(interactionZone))
		{
			SingletonMonoBehaviour<RumbleManager>.instance.PlayOneShot(SingletonMonoBehaviour<RumbleManager>.instance.exitInteractionZone);
		}
	}

	private bool IsRumbleInteractionZone(InteractionZoneBase interactionZone)
	{
		bool result = false;
		// A null zone, or a target whose bool conversion is false, never rumbles.
		if (interactionZone != null && (bool)interactionZone.targetObject)
		{
			// A wrapping StageTimeInteractiveObject qualifies only when its movingInteactable is a
			// lantern safe house; other wrapped types give false.
			if (interactionZone.targetObject is StageTimeInteractiveObject)
			{
				StageTimeInteractiveObject stageTimeInteractiveObject = interactionZone.targetObject as StageTimeInteractiveObject;
				if (stageTimeInteractiveObject.movingInteactable is InteractiveLanternSafeHouse)
				{
					result = true;
				}
			}
			else if (interactionZone.targetObject is InteractiveLanternSafeHouse)
			{
				result = true;
			}
			else if (interactionZone.targetObject is EndBeacon)
			{
				result = true;
			}
			else if (interactionZone.targetObject is InteractiveGlitchPanel)
			{
				result = true;
			}
			else if (interactionZone.targetObject is InteractiveLightBridge)
			{
				result = true;
			}
			else if (interactionZone.targetObject is InteractiveChime)
			{
				result = true;
			}
		}
		return result;
	}
}
