using HutongGames.PlayMaker;
using UnityEngine.Audio;

// this makes it appear in that category's folder in the actions menu
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class GotoPreviousStateWhenUnpaused : FsmStateAction
	{
		AudioMixerSnapshot savedSnapshot;
		public float transitionOutTime;

		public GotoPreviousStateWhenUnpaused()
		{
		}

		public override void Reset()
		{
		}

		public override void OnEnter()
		{	
			// Save this here, otherwise the snapshot in Exit will possibly be from the next state
			savedSnapshot = AudioManager.instance.targetSnapshot;
			// The handler stays subscribed from entry until OnExit, so it cannot fire after the
			// FSM leaves this state.
			PauseMenu.OnGameUnpaused += HandleOnGameUnpaused;
		}

		void HandleOnGameUnpaused ()
		{
			GoToPreviousState();
		}

		void GoToPreviousState()
		{
			// The snapshot transition happens even when there is no previous state to return to.
			AudioManager.instance.TransitionToSnapshot(savedSnapshot, transitionOutTime);

			if (Fsm.PreviousActiveState != null)
			{
				Fsm.GotoPreviousState();
			}
			Finish();
		}

		public override void OnExit()
		{
			// Without this, the action would keep reacting to unpause events after the state ends.
			PauseMenu.OnGameUnpaused -= HandleOnGameUnpaused;
		}
	}
}
