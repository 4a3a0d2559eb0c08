/*
 * Classifies a controller's spline position each frame as before, inside or after this marker's
 * span, and sends the configured event to a PlayMaker FSM when the state changes. The toggle
 * object is activated only while the position is inside the span.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SplineMarker))]
public class SendFsmEventOnEnterMarker : MonoBehaviour
{
    public enum State
    {
        Before,
        Inside,
        After,
    }

    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineMarker marker;
    public StageTimeObjectController controller;

    public PlayMakerFSM fsm;

    public string eventString;

    [ConstInEditor]
    public State _state;

    /// <summary>
    /// A change fires the event whenever the previous state was not Inside, so entering from either
    /// side and jumping straight from Before to After both fire, while leaving the span does not.
    /// Setting the current value again does nothing.
    /// </summary>
    public State state
    {
        get
        {
            return _state;
        }
        set
        {
            if(_state != value)
            {
                if(_state != State.Inside)
                {
                    Trigger();
                }

                _state = value;

                toggleWhenPressed.isActivated = _state == State.Inside;
            }
        }
    }

    public ActivatedGameObject toggleWhenPressed;

    void Trigger()
    {
        fsm.SendEvent(eventString);
    }

    void Update()
    {
        // Offsets are only compared when the controller is on the marker's spline; otherwise the
        // state stays as it was.
        if(marker != null && controller != null && controller.splineObject.spline == marker.spline)
        {
            if(controller.splineObject.splineOffset < marker.FromPosition().offset)
            {
                state = State.Before;
            }
            else if(controller.splineObject.splineOffset > marker.ToPosition().offset)
            {
                state = State.After;
            }
            else
            {
                state = State.Inside;
            }
        }
    }
}
