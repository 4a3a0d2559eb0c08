/*
 * PlayMaker action that stores the current level's interaction sound name, as given by
 * InteractionZoneSFX, into a string variable and then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class GetInteractionSound : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Where the sound will be stored")]
		public FsmString soundName;
		
		public GetInteractionSound()
		{
		}

		public override void Reset()
		{
			soundName = new FsmString();
		}

		public override void OnEnter()
		{
			base.OnEnter();
			// An unset variable is skipped; the action still finishes.
			if (soundName != null)
			{
				soundName.Value = InteractionZoneSFX.GetInteractionSFXForCurrentLevel();
			}
			Finish();
		}
	}
}
