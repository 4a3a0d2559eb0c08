/*
 * Plays hold-moment audio in response to static events from HoldMomentSplineMarker. A build-up
 * sound follows the hint progress, with its volume set to that progress, and a found sound plays
 * when the moment is found. Each instance acts only for one garden kind, chosen by
 * gardenHoldMoment.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class HoldMomentAudioPlayer : MonoBehaviour
{
	public bool gardenHoldMoment;

	[SoundGroup]
	public string buildUpSound = "HoldMoment_Buildup";

	[SoundGroup]
	public string foundSound = "HoldMoment_Found";

	public Transform position;

	/// <summary>
	/// Handle of the one running build-up playback, or null when none is active.
	/// </summary>
	private PlaySoundResult buildUpSoundResult;

	private void Awake()
	{
		HoldMomentSplineMarker.OnHoldMomentHintAmountChanged += HandleOnHoldMomentHintAmountChanged;
		HoldMomentSplineMarker.OnFoundHoldMoment += HandleOnFoundHoldMoment;
	}

	private void OnDestroy()
	{
		HoldMomentSplineMarker.OnHoldMomentHintAmountChanged -= HandleOnHoldMomentHintAmountChanged;
		HoldMomentSplineMarker.OnFoundHoldMoment -= HandleOnFoundHoldMoment;
	}

	/// <summary>
	/// Returns true for a snapshot garden when gardenHoldMoment is false, or for a non-snapshot
	/// garden when it is true; it returns false when there is no current garden.
	/// </summary>
	private bool ShouldPlay()
	{
		bool result = false;
		if (GameStateManager.currentGarden != null)
		{
			if (GardenDataUtils.IsSnapshot(GameStateManager.currentGarden) && !gardenHoldMoment)
			{
				return true;
			}

			if (!GardenDataUtils.IsSnapshot(GameStateManager.currentGarden) && gardenHoldMoment)
			{
				return true;
			}
		}

		return result;
	}

	/// <summary>
	/// The build-up is stopped and forgotten before the found sound plays, which is positioned at
	/// the transform when one is set.
	/// </summary>
	private void HandleOnFoundHoldMoment(HoldMomentSplineMarker holdMoment)
	{
		if (ShouldPlay())
		{
			if (buildUpSoundResult != null)
			{
				if (buildUpSoundResult.ActingVariation != null)
				{
					buildUpSoundResult.ActingVariation.Stop(false, false);
				}

				buildUpSoundResult = null;
			}

			if (position != null)
			{
				MasterAudio.PlaySound3DAtTransform(foundSound, position);
			}
			else
			{
				MasterAudio.PlaySound(foundSound, 1f, null, 0f, null, false, false);
			}
		}
	}

	/// <summary>
	/// Positive progress starts the build-up once and sets its volume to the progress, so 0.4 gives
	/// volume 0.4. Zero or less stops it and drops the handle, so the next positive value starts it
	/// again.
	/// </summary>
	private void HandleOnHoldMomentHintAmountChanged(float hintPercentage, float hintProgress)
	{
		if (ShouldPlay())
		{
			if (hintProgress > 0f)
			{
				if (buildUpSoundResult == null)
				{
					if (position != null)
					{
						buildUpSoundResult = MasterAudio.PlaySound3DAtTransform(buildUpSound, position);
					}
					else
					{
						buildUpSoundResult = MasterAudio.PlaySound(buildUpSound, 1f, null, 0f, null, false, false);
					}
				}

				if (buildUpSoundResult != null && buildUpSoundResult.ActingVariation != null)
				{
					buildUpSoundResult.ActingVariation.AdjustVolume(hintProgress);
				}
			}
			else if (buildUpSoundResult != null)
			{
				if (buildUpSoundResult.ActingVariation != null)
				{
					buildUpSoundResult.ActingVariation.Stop(false, false);
				}

				buildUpSoundResult = null;
			}
		}
	}
}
