/*
 * Wraps another InteractiveObject, movingInteactable, and forwards interaction, auto-activation
 * and offset queries to it. Interaction is allowed only when the interacting controller is inside
 * a zone's marker and this object's own controller is near that zone's spline node. Becoming and
 * ending interactive notify the wrapped object before the base class. GetTransformToPosition
 * returns null.
 */
using System;
using UnityEngine;

public class StageTimeInteractiveObject : InteractiveObject, IEditModeBehaviour
{
	public InteractiveObject movingInteactable;

	[DefaultSelf]
	public StageTimeObjectController controller;

	public Zone[] interactableZones;

	/// <summary>
	/// This is the half-width, in spline distance, of the area around each zone node. GetArea
	/// converts it to a spline parameter.
	/// </summary>
	public float distanceFromNodeToBeActive = 0.5f;

	public bool showInteractiveArea = true;

	[DisabledProperty("showInteractiveArea", DisabledFlags.NONE)]
	public Color interactionAreaColour = Color.red.WithAlpha(0.25f);

	public bool fixPositionOfZones = true;

	public override Transform GetTransformToPosition()
	{
		return null;
	}

	public override bool WillAutoActivateForController(StageTimeObjectController interactingController)
	{
		// Auto-activation needs both the wrapped object's approval and this object's own
		// interactable check.
		return this.movingInteactable.WillAutoActivateForController(interactingController) && this.IsInteractable(interactingController);
	}

	public bool IsTargetNearBy(Zone zone, SplineObject obj)
	{
		return zone.GetArea(this.distanceFromNodeToBeActive).Contains(obj.splinePosition);
	}

	public override void BecomeInteractive(StageTimeObjectController interactingController)
	{
		this.movingInteactable.BecomeInteractive(interactingController);
		base.BecomeInteractive(interactingController);
	}

	public override void EndInteractive(StageTimeObjectController interactingController)
	{
		this.movingInteactable.EndInteractive(interactingController);
		base.EndInteractive(interactingController);
	}

	protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
	{
		foreach (Zone zone in this.interactableZones)
		{
			// The first zone whose marker holds the interacting controller and whose node is near
			// this controller settles the answer by asking the wrapped object. With no matching
			// zone, or an empty array, the result is false.
			if (zone.marker.IsInRange(interactingController.splineObject) && this.IsTargetNearBy(zone, this.controller.splineObject))
			{
				return this.movingInteactable.IsInteractable(interactingController);
			}
		}
		return false;
	}

	protected override bool DoInteract(StageTimeObjectController interactingController)
	{
		return this.movingInteactable.Interact(interactingController);
	}

	public override bool GetLocalInteractionOffset(out Vector3 position)
	{
		return this.movingInteactable.GetLocalInteractionOffset(out position);
	}

	[Serializable]
	public class Zone
	{
		public Zone(SplineNode node, InteractionZone zone)
		{
			this.node = node;
			this.zone = zone;
		}

		public SplineMarker marker
		{
			get
			{
				return this.zone.zone;
			}
		}

		/// <summary>
		/// The area is symmetric around the node's parameter on its default spline. InverseLength
		/// turns the distance into a parameter: with InverseLength 0.05 and size 0.5, the area
		/// reaches 0.025 either side.
		/// </summary>
		public SplineParamRange GetArea(float size)
		{
			Spline defaultSpline = this.node.GetDefaultSpline();
			float posInSpline = this.node.Parameters[defaultSpline].PosInSpline;
			float paramSize = defaultSpline.InverseLength * size;
			return new SplineParamRange(defaultSpline, posInSpline - paramSize, posInSpline + paramSize);
		}

		public SplineNode node;

		public InteractionZone zone;
	}
}
