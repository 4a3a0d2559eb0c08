/*
 * Mirrors a Lantern's lit state into hasLight and sends onHasFire or onLostFire, once on enter
 * and, while everyFrame is set, on every update. The lantern comes from the owner default, falling
 * back to the LanternController singleton's lantern. With neither available, the action finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnLanternChanged : FsmStateAction
	{
		[NoteAttribute("Will find the lantern in the scene if not assigned")]
		[CheckForComponent(typeof(Lantern))]
		public FsmOwnerDefault 	_lantern;
		
		private Lantern lantern;
		public bool everyFrame;

		public FsmBool hasLight;
		public FsmEvent onHasFire;
		public FsmEvent onLostFire;

		public override void Reset ()
		{
			everyFrame = true;
			_lantern = null;
			lantern = null;
			onHasFire = null;
			onLostFire = null;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			lantern = FsmHelp.GetOwnerComponent<Lantern>(this, _lantern);
			
			if (lantern == null && SingletonMonoBehaviour<LanternController>.HasInstance())
			{
				lantern = SingletonMonoBehaviour<LanternController>.instance.lantern;
			}
			
			if (lantern == null)
			{
				Finish();
				return;
			}
			
			DoCheck();
		
			
			// Finishing stops OnUpdate, so the check runs once when everyFrame is false.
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
		
			// The event is sent on every check, not only on change, so with everyFrame set the
			// matching event fires each frame.
			if (lantern.IsLit())
			{
				hasLight.Value = true;
				Fsm.Event(onHasFire);
			}
			else
			{
				hasLight.Value = false;
				Fsm.Event(onLostFire);
			}
		}
		
		
	}
}
