/*
 * Drives two looping rumbles from the elastic pushback strength each frame. A negative strength
 * plays the forwards loop and stops the backwards one, and a positive strength does the opposite.
 * Inside ±0.01 both stop. Each loop player is created once, kept in its field and reused, and only
 * its volume changes while the same direction holds.
 */
using UnityEngine;

public class PushbackRumble : MonoBehaviour
{
	private RumbleFilePlayer pushbackForwardsRumblePlayer;

	private RumbleFilePlayer pushbackBackwardsRumblePlayer;

	private const float MIN_PUSHBACK = 0.01f;

	private void Update()
	{
		float strength = 0f;
		// Strength falls to zero when there is no input manager, or when input is blocked or
		// unfocused, so both loops stop.
		strength = ((GardenInputManager.instance == null || GardenInputManager.instance.IsBlocked() || !GardenInputManager.instance.isFocused) ? 0f : GardenInputManager.GetElasticStrength());
		// For example, -0.4 plays the forwards loop at volume 0.4 and stops the backwards loop.
		if (strength <= -0.01f)
		{
			PlayForwardsRumble(Mathf.Abs(strength));
			StopBackwardsRumble();
		}
		else if (strength >= 0.01f)
		{
			PlayBackwardsRumble(Mathf.Abs(strength));
			StopForwardsRumble();
		}
		else
		{
			StopForwardsRumble();
			StopBackwardsRumble();
		}
	}

	private void StopForwardsRumble()
	{
		if (pushbackForwardsRumblePlayer != null)
		{
			SingletonMonoBehaviour<RumbleManager>.instance.StopLooping(pushbackForwardsRumblePlayer);
			// Clearing the field makes the next Play call start a new loop.
			pushbackForwardsRumblePlayer = null;
		}
	}

	private void StopBackwardsRumble()
	{
		if (pushbackBackwardsRumblePlayer != null)
		{
			SingletonMonoBehaviour<RumbleManager>.instance.StopLooping(pushbackBackwardsRumblePlayer);
			pushbackBackwardsRumblePlayer = null;
		}
	}

	private void PlayForwardsRumble(float pushbackForce)
	{
		if (pushbackForwardsRumblePlayer == null)
		{
			pushbackForwardsRumblePlayer = SingletonMonoBehaviour<RumbleManager>.instance.PlayLooping(SingletonMonoBehaviour<RumbleManager>.instance.pushbackForwards);
		}
		// If PlayLooping returned null, the volume is skipped and creation is retried on the next
		// frame.
		if (pushbackForwardsRumblePlayer != null)
		{
			pushbackForwardsRumblePlayer.volume = pushbackForce;
		}
	}

	private void PlayBackwardsRumble(float pushbackForce)
	{
		if (pushbackBackwardsRumblePlayer == null)
		{
			pushbackBackwardsRumblePlayer = SingletonMonoBehaviour<RumbleManager>.instance.PlayLooping(SingletonMonoBehaviour<RumbleManager>.instance.pushbackBackwards);
		}
		if (pushbackBackwardsRumblePlayer != null)
		{
			pushbackBackwardsRumblePlayer.volume = pushbackForce;
		}
	}
}
