/*
 * PlayMaker action that, on entering its state, asks the shared AudioManager to move to an audio
 * mixer snapshot over the given time, then finishes.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Audio)]
	public class TransitionToSnapshot : FsmStateAction
	{
		[RequiredField]
		public UnityEngine.Audio.AudioMixerSnapshot audioSnapshot;

		public FsmFloat transitionTime;

		public override void Reset()
		{
			this.transitionTime = null;
			this.audioSnapshot = null;
		}

		public override void OnEnter()
		{
			SingletonMonoBehaviour<AudioManager>.instance.TransitionToSnapshot(this.audioSnapshot, this.transitionTime.Value);
			// Finishes right after making the request, without waiting for the transition to run.
			base.Finish();
		}
	}
}
