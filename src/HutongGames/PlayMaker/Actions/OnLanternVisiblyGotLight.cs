/*
 * Sends onLanternVisiblyGotLight each time the lantern raises OnLightVisiblyArrived while this
 * state is active, rather than polling. The lantern comes from the owner default or the
 * LanternController singleton. The handler is added on enter and removed on exit.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnLanternVisiblyGotLight : FsmStateAction
	{
		[NoteAttribute("Will find the lantern in the scene if not assigned")]
		[CheckForComponent(typeof(Lantern))]
		public FsmOwnerDefault 	_lantern;
		
		private Lantern lantern;

		public FsmEvent onLanternVisiblyGotLight;
		
		public override void Reset ()
		{
			_lantern = null;
			lantern = null;
			onLanternVisiblyGotLight = null;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			lantern = FsmHelp.GetOwnerComponent<Lantern>(this, _lantern);
			
			if (lantern == null && SingletonMonoBehaviour<LanternController>.HasInstance())
			{
				lantern = SingletonMonoBehaviour<LanternController>.instance.lantern;
			}
			
			if ( lantern == null)
			{
				// Without a lantern the action ends and never subscribes.
				Finish();
			}
			else
			{
				lantern.OnLightVisiblyArrived += HandleOnLightVisiblyArrived;
			}
		}

		void HandleOnLightVisiblyArrived (Lantern lantern)
		{
			Fsm.Event(onLanternVisiblyGotLight);
		}
		
		
		public override void OnExit ()
		{
			if (lantern != null)
			{
				lantern.OnLightVisiblyArrived -= HandleOnLightVisiblyArrived;
			}

			// Clearing the field after removing the handler means a later exit, with no lantern
			// resolved, skips the removal.
			lantern = null;
		}
	}
	
}
