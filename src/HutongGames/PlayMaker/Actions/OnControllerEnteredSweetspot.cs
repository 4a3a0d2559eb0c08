/*
 * Tracks how strongly a controller's spline object sits inside a SplineMarker's sweetspot. It
 * writes that strength into sweetspotStrength and turns threshold crossings into events. Any
 * strength above 0 counts as in the zone, and any strength above 0.9999 counts as in the hot area.
 * OnEnter sends the current in-or-out event for both the zone and the hot area. OnUpdate sends
 * events only when the state changes between frames.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnControllerEnteredSweetspot : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(SplineMarker))]
        public FsmOwnerDefault interactionZone;
        
        [CheckForComponent(typeof(StageTimeObjectController))]
        public FsmOwnerDefault controller;
        
        /// <summary>
        /// This is both the output and the only memory between frames. Another action writing it
        /// changes the next comparison.
        /// </summary>
        public FsmFloat sweetspotStrength;

        public FsmEvent OnEnteredZone;
        public FsmEvent OnEnteredHotArea;
        public FsmEvent OnLeftHotArea;
        public FsmEvent OnLeftZone;

        private SplineMarker _marker;
        private StageTimeObjectController _controller;

        public override void Reset()
        {
            interactionZone = null;
            OnEnteredZone = null;
            OnEnteredHotArea = null;
            OnLeftHotArea = null;
            OnLeftZone = null;
            _controller = null;
            _marker = null;
            base.Reset();
        }
        
        private bool IsInZone()
        {
            return sweetspotStrength.Value > 0.0f;
        }

        private bool IsInHotArea()
        {
            // For example, 0.99995 counts as in the hot area and 0.999 does not.
            return sweetspotStrength.Value > 0.9999f;
        }

        public override void OnEnter()
        {
            _marker = FsmHelp.GetOwnerComponent<SplineMarker>(this, interactionZone);
            _controller = FsmHelp.GetOwnerComponent<StageTimeObjectController>(this, controller);
            
            // The action finishes only when both components are missing. If just one is found, the
            // strength stays at 0, the action keeps running, and it reports outside.
            if (_controller == null && _marker == null)
            {
                Finish();
                return;
            }

            // Zeroing first means that, when one component is missing, the entry events report
            // outside rather than a leftover value.
            sweetspotStrength.Value = 0f;
            UpdateZoneStrength();
            if (IsInZone())
            {
                Fsm.Event(OnEnteredZone);
            }
            else
            {
                Fsm.Event(OnLeftZone);
            }

            if (IsInHotArea())
            {
                Fsm.Event(OnEnteredHotArea);
            }
            else
            {
                Fsm.Event(OnLeftHotArea);
            }
        }

        public override void OnUpdate()
        {
            // The previous state is read from the variable before it is overwritten.
            var wasInZone = IsInZone();
            var wasInHotSpot = IsInHotArea();
            UpdateZoneStrength();
            SendEvent(wasInZone, IsInZone(), OnEnteredZone, OnLeftZone);
            SendEvent(wasInHotSpot, IsInHotArea(), OnEnteredHotArea, OnLeftHotArea);
        }

        /// <summary>
        /// Example: 1 to 0 in one frame sends OnLeftZone and then OnLeftHotArea. 0.5 to 1 sends
        /// only OnEnteredHotArea.
        /// </summary>
        private void SendEvent(bool wasInside, bool isInside, FsmEvent enterEvent, FsmEvent exitEvent)
        {
            if (isInside && !wasInside)
            {
                Fsm.Event(enterEvent);
            }
            else if (wasInside && !isInside)
            {
                Fsm.Event(exitEvent);
            }
        }

        private void UpdateZoneStrength()
        {
            if (_marker != null && _controller != null)
            {
                sweetspotStrength.Value = _marker.GetStrengthOfObject(_controller.splineObject);
            }
        }
    }
}
