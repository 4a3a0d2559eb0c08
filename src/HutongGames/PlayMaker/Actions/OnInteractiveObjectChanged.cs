/*
 * A PlayMaker action that sends onBecameInteractable or onExitedInteractable from an
 * InteractiveObject's isInteractive flag. OnEnter resolves the component on the owner-default
 * target and finishes if it is missing. It checks once, and when everyFrame is set it listens to
 * OnInteractiveStateChanged rather than polling, re-checking on each change until OnExit removes
 * the handler.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnInteractiveObjectChanged : FsmStateAction
	{
		[RequiredField]
		[TooltipAttribute("The Scene Time to trigger for.")]
		[CheckForComponent(typeof(global::InteractiveObject))]
		public FsmOwnerDefault	interactable;

		public FsmEvent onBecameInteractable;
		public FsmEvent onExitedInteractable;

		private global::InteractiveObject targetInteractable;
		public bool everyFrame = true;

		public override void Reset ()
		{
			interactable = null;
			targetInteractable = null;
			everyFrame = true;

			base.Reset ();
		}

		public override void OnEnter ()
		{
			GameObject targetInteractableObject = Fsm.GetOwnerDefaultTarget(interactable);
			if (targetInteractableObject == null)
			{
				Finish();
				return;
			}

			targetInteractable = targetInteractableObject.GetComponent<global::InteractiveObject>();
			if (targetInteractable == null)
			{
				Finish();
				return;
			}

			// Subscribed before the first check, so a transition that check causes unsubscribes in
			// OnExit.
			if (everyFrame)
			{
				targetInteractable.OnInteractiveStateChanged += InteractiveObject_OnInteractiveStateChanged;
			}
			DoCheck();
			
			// With everyFrame false, no handler is attached and the action ends after the single
			// check.
			if (everyFrame == false) {
				Finish ();
			}
		}

		void InteractiveObject_OnInteractiveStateChanged(InteractiveObject interacted, StageTimeObjectController interactee)
		{
			DoCheck();
		}
		
		void DoCheck()
		{
			// One event is sent on every check, not only when the flag flips, so a state reached
			// on either event is re-entered for each state change the object reports.
			if (targetInteractable.isInteractive)
			{
				Fsm.Event(onBecameInteractable);
			}
			else
			{
				Fsm.Event(onExitedInteractable);
			}
		}

		public override void OnExit ()
		{
			// The guard covers the entries that finished before a component was found.
			if (targetInteractable != null)
			{
				targetInteractable.OnInteractiveStateChanged -= InteractiveObject_OnInteractiveStateChanged;
			}

			base.OnExit ();
		}
		
	}
}
