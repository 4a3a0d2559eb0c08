/*
 * A one-shot action that moves a StageTimeObjectController to a destination SplineObject.
 * preserveHistory decides whether the controller branches onto the destination's spline position
 * or restarts at the destination as a new spawn marker. If either component is missing, it logs an
 * error and finishes. ErrorCheck repeats the same lookups for editor validation, reporting the
 * controller first.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GB")]
	public class TeleportToNewSpline : FsmStateAction
	{
		[RequiredField]
		[CheckForComponentAttribute(typeof(StageTimeObjectController))]
		public FsmOwnerDefault 	controller;
		
		[RequiredField]
		[CheckForComponentAttribute(typeof(SplineObject))]
		public FsmGameObject	moveToPosition;
		
		public bool preserveHistory = true;
		
		public override void Reset ()
		{
			controller = null;
			moveToPosition = null;
			preserveHistory = true;
			
			base.Reset ();
		}

		public override void OnEnter ()
		{
			StageTimeObjectController controllerComponent = FsmHelp.GetOwnerComponent<StageTimeObjectController>(controller, this);
			
			SplineObject destination = FsmHelp.GetComponent<SplineObject>(moveToPosition);
			
			if (controllerComponent == null || destination == null)
			{
				Debug.LogErrorFormat(Fsm.GameObject, "controller or destination is NULL");
				Finish();
				return;
			}
			
			
			if (preserveHistory)
			{
				// Branching receives only the destination's spline position.
				controllerComponent.BranchToNewSpline(destination.splinePosition);
			}
			else
			{
				// Restarting receives the SplineObject itself rather than its position.
				controllerComponent.RestartAtNewSpawnMarker(destination);
			}
			
			Finish();
		}
		
		public override string ErrorCheck ()
		{
			// Get the component 
			if (FsmHelp.GetOwnerComponent<StageTimeObjectController>(controller, this) == null)
			{
				return "Controller must have a <StageTimeObjectController>";
			}
			
			if (FsmHelp.GetComponent<SplineObject>(moveToPosition) == null)
			{
				return "moveToPosition must have a <SplineObject>";
			}
			
			return base.ErrorCheck ();
		}
		
	}
	
}
