/*
 * Tracks which side of a SplineObject marker a StageTimeObjectController's spline position lies
 * on. On every update it sends onBeforeMarker or onAfterMarker, plus onPassedMarker on the check
 * where the side differs from the last one. wasControllerBeforeMarker carries the previous side
 * between checks, with null meaning unknown.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class OnPassedSplineMarker : FsmStateAction
	{
		[RequiredFieldAttribute]
		[TooltipAttribute("The Marker to trigger on.")]
		[CheckForComponent(typeof(global::SplineObject))]
		public FsmOwnerDefault	splineMarker;

		[RequiredFieldAttribute]
		[CheckForComponent(typeof(global::StageTimeObjectController))]
		public FsmGameObject	stageTimeController;

		public FsmEvent onBeforeMarker;
		
		public FsmEvent onPassedMarker;

		public FsmEvent onAfterMarker;
		

		private global::SplineObject marker;
		private global::StageTimeObjectController	controller;
		
		/// <summary>
		/// Null when the controller or marker could not be resolved. A null previous side
		/// suppresses onPassedMarker on the next check.
		/// </summary>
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
			marker = FsmHelp.GetOwnerComponent<global::SplineObject>(this, splineMarker);
			
			GameObject controllerGameObject = stageTimeController.Value;
			if(controllerGameObject != null)
			{
				controller = controllerGameObject.GetComponent<global::StageTimeObjectController>();
			}

			if (controller == null || marker == null)
			{
				Finish();
				return;
			}
			
			// The side is seeded before the first check, so entering the state does not count as a
			// pass.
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
			
				// Crossing in either direction counts. For example, previous true and current
				// false sends onAfterMarker and then onPassedMarker in the same check.
				if (wasControllerBeforeMarker.HasValue && wasControllerBeforeMarker != isControllerBeforeMarker)
				{
					Fsm.Event(onPassedMarker);
				}
			}
			
			// A null result is stored too, so a missing reference prevents the next valid check
			// from reporting a pass.
			wasControllerBeforeMarker = isControllerBeforeMarker;
		}
		
		bool? IsControllerBeforeMarker()
		{
			if (controller != null && marker != null)
			{
				SplinePosition markerPosition = marker.splinePosition;
				SplinePosition controllerPosition = controller.splineObject.splinePosition;
				
				return SplinePositionUtils.IsPositionBefore(controllerPosition, markerPosition);
			}
			else
			{
				return null;
			}
		}
	}
}
