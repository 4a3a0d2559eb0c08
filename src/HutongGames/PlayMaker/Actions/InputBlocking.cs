/*
 * A PlayMaker action that blocks or unblocks input on the InputManager singleton under the
 * PLAYMAKER reason when its state is entered. It can optionally apply the opposite when the state
 * exits.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB Cutscenes")]
	[Tooltip("Blocks and Unblocks input")]
	public class InputBlocking : FsmStateAction
	{
		public FsmBool blocks = true;
		public bool resetOnExit;

		public override void OnEnter()
		{
			base.OnEnter();
			Block(blocks.Value);
			Finish();
		}

		public override void OnExit()
		{
			if (resetOnExit)
			{
				// Reverses the action taken on entry, so a blocking state unblocks on exit and an
				// unblocking state blocks.
				Block(!blocks.Value);
			}
			base.OnExit();
		}

		private void Block(bool block)
		{
			if (SingletonMonoBehaviour<InputManager>.instance != null)
			{
				if (block)
				{
					SingletonMonoBehaviour<InputManager>.instance.BlockInput(InputManager.BlockReason.PLAYMAKER);
				}
				else
				{
					SingletonMonoBehaviour<InputManager>.instance.UnblockInput(InputManager.BlockReason.PLAYMAKER);
				}
			}
			else
			{
				UnityEngine.Debug.LogWarningFormat("There is no InputManager in the scene");
			}
		}
	}
}
