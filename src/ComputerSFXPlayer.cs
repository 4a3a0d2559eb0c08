/*
 * Plays computer sounds at soundPosition. Code results come in through UIImageCode events, which
 * are subscribed in Awake and removed in OnDestroy, while the loading, start and selection sounds
 * are triggered by public calls.
 */
using DarkTonic.MasterAudio;

using UnityEngine;

public class ComputerSFXPlayer : MonoBehaviour
{
	// ============================================================================================================

	[SoundGroup]
	public string		applicationStartSound				= "Apple_ApplicationStart";

	[SoundGroup]
	public string		correctCodeSound					= "Apple_CorrectCode";

	[SoundGroup]
	public string		wrongCodeSound						= "Apple_WrongCode";

	[SoundGroup]
	public string		selectionChangeSound				= "Apple_SelectionChange";

	[SoundGroup]
	public string		loadingSound						= "Apple_Loading";

	/// <summary>
	/// Holds the loading sound from ApplicationLoad until ApplicationStart stops it, and
	/// ChangeSelection stays silent while it is set. It is null if the play call returned null.
	/// </summary>
	public PlaySoundResult	loadingSoundResult;

	public Transform		soundPosition;

	void Awake()
	{
		UIImageCode.OnSuccessfulCode += HandleOnSuccessfulCode;
		UIImageCode.OnFailedCode += HandleFailedCode;
	}

	void OnDestroy()
	{
		UIImageCode.OnSuccessfulCode -= HandleOnSuccessfulCode;
		UIImageCode.OnFailedCode -= HandleFailedCode;
	}

	private void HandleOnSuccessfulCode()
	{
		MasterAudio.PlaySound3DAtTransform(correctCodeSound, soundPosition);
	}

	private void HandleFailedCode()
	{
		MasterAudio.PlaySound3DAtTransform(wrongCodeSound, soundPosition);
	}

	public void ApplicationLoad()
	{
		loadingSoundResult = MasterAudio.PlaySound3DAtTransform(loadingSound, soundPosition);
	}

	public void ApplicationStart()
	{
		// Stops the held loading sound and clears the handle, so selection sounds play again.
		if(loadingSoundResult != null)
		{
			loadingSoundResult.ActingVariation.Stop(false);
			loadingSoundResult = null;
		}

		MasterAudio.PlaySound3DAtTransform(applicationStartSound, soundPosition);
	}

	public void ChangeSelection()
	{
		if(loadingSoundResult == null)
		{
			MasterAudio.PlaySound3DAtTransform(selectionChangeSound, soundPosition);
		}
	}
}
