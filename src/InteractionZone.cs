using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An interaction zone laid out by a spline marker. Every frame it measures each controller on the
/// marker's spline: the marker's strength is reported to the object as proximity (and to a lantern
/// holder as a nearby interactable), and a controller at full strength for whom the object is
/// interactable gets it offered. Deactivated, the zone offers nothing and reads strength 0.
/// </summary>
public class InteractionZone : InteractionZoneBase, IActivated
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineMarker zone;

    [SerializeField]
    private bool _isActivated = true;

    public event Action OnActivated;
    public event Action OnDeactivated;

    [NonSerialized]
    private Dictionary<StageTimeObjectController, float> proximity = new Dictionary<StageTimeObjectController, float>();

    [NonSerialized]
    private List<StageTimeObjectController> leftZone = new List<StageTimeObjectController>();

    public bool isActivated
    {
        get { return _isActivated; }
        set
        {
            if (_isActivated != value)
            {
                _isActivated = value;
                if (_isActivated)
                {
                    OnActivated.CallSafe();
                }
                else
                {
                    OnDeactivated.CallSafe();
                }
            }
        }
    }

    /// <summary>
    /// The strongest marker strength among the controllers on the zone's spline, 0 to 1.
    /// </summary>
    public float GetActiveStrength()
    {
        float strength = 0f;
        if (_isActivated)
        {
            foreach (StageTimeObjectController controller in SplineNetworkManager.GetControllersOnSpline(zone.spline))
            {
                strength = Mathf.Max(strength, zone.GetStrengthOfObject(controller.splineObject));
            }
        }
        return strength;
    }

    /// <summary>
    /// The controller already offered the object keeps it while it still qualifies; otherwise the
    /// strongest qualifying one is offered it.
    /// </summary>
    private void Update()
    {
        StageTimeObjectController best = null;
        float bestStrength = 0f;
        bool currentQualifies = false;
        List<StageTimeObjectController> controllers = SplineNetworkManager.GetControllersOnSpline(zone.spline);

        leftZone.Clear();
        leftZone.AddRange(proximity.Keys);
        for (int i = 0; i < controllers.Count; i++)
        {
            StageTimeObjectController controller = controllers[i];
            leftZone.Remove(controller);

            float strength = _isActivated ? zone.GetStrengthOfObject(controller.splineObject) : 0f;
            bool interactable = strength > 0f && targetObject.IsInteractable(controller);
            UpdateProximity(controller, strength, interactable);

            if (interactable && zone.IsOnForObject(controller.splineObject))
            {
                currentQualifies |= controller == interactingController;
                if (strength > bestStrength)
                {
                    best = controller;
                    bestStrength = strength;
                }
            }
        }
        // Controllers that moved to another spline, or were destroyed, are out of reach.
        for (int i = 0; i < leftZone.Count; i++)
        {
            UpdateProximity(leftZone[i], 0f, false);
        }

        SetInteractingController(currentQualifies ? interactingController : best);
    }

    /// <summary>
    /// Reports only changes of strength; crossing zero also tells OnNearbyChanged.
    /// </summary>
    private void UpdateProximity(StageTimeObjectController controller, float strength, bool interactable)
    {
        float previous;
        proximity.TryGetValue(controller, out previous);
        if (strength > 0f)
        {
            proximity[controller] = strength;
        }
        else
        {
            proximity.Remove(controller);
        }
        if (controller == null || strength == previous)
        {
            return;
        }

        targetObject.SetCharacterProximity(controller, strength, interactable);
        if (controller.IsLanternHolder())
        {
            if (strength > 0f)
            {
                controller.GetLanternHolder().SetNearInteractable(targetObject, strength);
            }
            else
            {
                controller.GetLanternHolder().ClearNearInteractable(targetObject);
            }
        }
        if ((previous > 0f) != (strength > 0f))
        {
            OnNearbyChanged(controller, strength > 0f);
        }
    }

    protected virtual void OnNearbyChanged(StageTimeObjectController controller, bool near)
    {
    }
}
