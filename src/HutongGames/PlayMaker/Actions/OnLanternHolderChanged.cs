/*
 * Sorts a LanternHolder into one of three cases each check (no lantern, lit lantern or unlit
 * lantern) and sends the matching event. It checks on enter and, unless everyFrame is false, on
 * every update. If the owner has no LanternHolder, the action finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnLanternHolderChanged : FsmStateAction
	{
		[RequiredField]
		[TooltipAttribute("The Scene Time to trigger for.")]
		[CheckForComponent(typeof(LanternHolder))]
		public FsmOwnerDefault 	_lanternHolder;

		private LanternHolder lanternHolder;
		public bool everyFrame;

		public FsmEvent onNoLantern;
		public FsmEvent onHasUnlitLantern;
		public FsmEvent onHasLitLantern;

		public override void Reset ()
		{
			everyFrame = true;
			_lanternHolder = null;
			lanternHolder = null;
			onNoLantern = null;
			onHasUnlitLantern = null;
			onHasLitLantern = null;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			lanternHolder = FsmHelp.GetOwnerComponent<LanternHolder>(_lanternHolder, this);
			
			if (lanternHolder == null)
			{
				Finish();
				return;
			}
			
			DoCheck();
		
			
			if (everyFrame == false) {
				Finish ();				
			}			
		}
		
		
		public override void OnUpdate ()
		{
			DoCheck();
		}
		
		void DoCheck()
		{
			// Whether a lantern is held is tested first, so HasLight is only consulted when there
			// is a lantern.
			if (!lanternHolder.HasLantern())
			{
				Fsm.Event(onNoLantern);
			}
			else if (lanternHolder.HasLight())
			{
				Fsm.Event(onHasLitLantern);
			}
			else
			{
				Fsm.Event(onHasUnlitLantern);
			}
		}
	}
}
