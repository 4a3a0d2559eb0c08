/*
 * Same before, after and passed logic as the spline marker action, but the side is decided by
 * comparing the controller's virtual time with the marker's stage time. The controller is found on
 * the stageTimeController object and the marker on the owner default. The action finishes if
 * either is missing. The previous side is seeded on enter so entry alone never sends
 * onPassedMarker.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnPassedTimeSyncMarker : FsmStateAction
	{
		[RequiredFieldAttribute]
		[TooltipAttribute("The Marker to trigger on.")]
		[CheckForComponent(typeof(StageTimeSyncMarker))]
		public FsmOwnerDefault	splineMarker;

		[RequiredFieldAttribute]
		[CheckForComponent(typeof(StageTimeObjectController))]
		public FsmGameObject	stageTimeController;

		public FsmEvent onBeforeMarker;
		
		public FsmEvent onPassedMarker;

		public FsmEvent onAfterMarker;
		

		private StageTimeSyncMarker marker;
		private StageTimeObjectController	controller;
		
		private bool? wasControllerBeforeMarker;

		public override void Reset ()
		{
			splineMarker = null;
			stageTimeController = null;
			
			marker = null;
			controller = null;
			wasControllerBeforeMarker = false;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			marker = FsmHelp.GetOwnerComponent<StageTimeSyncMarker>(this, splineMarker);
			controller = FsmHelp.GetComponent<StageTimeObjectController>(stageTimeController);
			
			if (controller == null || marker == null)
			{
				Finish();
				return;
			}
			
			wasControllerBeforeMarker = IsControllerBeforeMarker();
			
			DoCheck();
		}	
		
		
		public override void OnUpdate ()
		{
			base.OnUpdate ();
			
			DoCheck();
		}
		
		void DoCheck()
		{
			bool? isControllerBeforeMarker = IsControllerBeforeMarker();
			
			if (isControllerBeforeMarker.HasValue)
			{
				if (isControllerBeforeMarker.Value)
				{
					Fsm.Event(onBeforeMarker);
				}
				else
				{
					Fsm.Event(onAfterMarker);
				}
			
				// Fires when the stored side differs from the current one. For example, with a
				// marker at time 10, moving from 9.9 to 10.2 turns true into false and sends
				// onPassedMarker after onAfterMarker.
				if (wasControllerBeforeMarker.HasValue && wasControllerBeforeMarker != isControllerBeforeMarker)
				{
					Fsm.Event(onPassedMarker);
				}
			}
			
			wasControllerBeforeMarker = isControllerBeforeMarker;
		}
		
		bool? IsControllerBeforeMarker()
		{
			if (controller != null && marker != null)
			{
				var markerTime = marker.SafeGetStageTimeOfMarker();
				// The comparison is strict, so a virtual time equal to the marker time counts as
				// after the marker.
				return controller.GetVirtualTime() < markerTime;
			}
			else
			{
				return null;
			}
		}
	}
}
