/*
 * Sends onActivated or onDeactivated from LightPhobicVisualControl.VinesAreActive. It checks on
 * enter and then on every update while everyFrame is true, finishing at once if the owner lacks
 * the component.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnLightPhobicChanged : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(LightPhobicVisualControl))]
		public FsmOwnerDefault 	lightPhobic;

		public FsmEvent onActivated;
		public FsmEvent onDeactivated;

		private LightPhobicVisualControl lightPhobicVines;
		public bool everyFrame = true;

		public override void Reset ()
		{
			onActivated = null;
			onDeactivated = null;
			lightPhobicVines = null;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			lightPhobicVines = FsmHelp.GetOwnerComponent<LightPhobicVisualControl>(lightPhobic, this);
			
			if (lightPhobicVines == null)
			{
				Finish();
				return;
			}
			
			CheckVines ();
			
			// Reset leaves everyFrame unchanged, so only the inspector value decides whether
			// polling continues.
			if (everyFrame == false) 
			{
				Finish ();
			}
		}
		
		public override void OnUpdate ()
		{
			CheckVines ();
		}
		
		void CheckVines()
		{
			if (lightPhobicVines.VinesAreActive())
			{
				Fsm.Event(onActivated);
			}
			else
			{
				Fsm.Event(onDeactivated);
			}
		}
	}
}
