/*
 * Turns the active strength of an InteractionZone into enter and leave events for a zone and an
 * inner hot area. The strength is copied into sweetspotStrength, so other FSM actions can read it.
 * On entry the current state of both areas is announced. After that, each frame compares the old
 * and new strength and sends events only on crossings.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnEnteredSweetspot : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(InteractionZone))]
        public FsmOwnerDefault interactionZone;
        
        public FsmFloat sweetspotStrength;

        public FsmEvent OnEnteredZone;
        public FsmEvent OnEnteredHotArea;
        public FsmEvent OnLeftHotArea;
        public FsmEvent OnLeftZone;

        private InteractionZone _zone;

        public override void Reset()
        {
            interactionZone = null;
            OnEnteredZone = null;
            OnEnteredHotArea = null;
            OnLeftHotArea = null;
            OnLeftZone = null;
            _zone = null;
            base.Reset();
        }
        
        /// <summary>
        /// Any positive strength counts, so 0.01 is already in the zone.
        /// </summary>
        private bool IsInZone()
        {
            return sweetspotStrength.Value > 0.0f;
        }

        private bool IsInHotArea()
        {
            // Only strength effectively at 1 counts as the hot area. 0.999 does not qualify.
            return sweetspotStrength.Value > 0.9999f;
        }

        public override void OnEnter()
        {
            _zone = FsmHelp.GetOwnerComponent<InteractionZone>(this, interactionZone);
            if (_zone == null)
            {
                Finish();
                return;
            }

            // The reset only matters if GetActiveStrength fails, since the next call overwrites
            // it.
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
            // Both flags come from last frame's stored value, so they must be read before
            // UpdateZoneStrength replaces it.
            var wasInZone = IsInZone();
            var wasInHotSpot = IsInHotArea();
            UpdateZoneStrength();
            SendEvent(wasInZone, IsInZone(), OnEnteredZone, OnLeftZone);
            SendEvent(wasInHotSpot, IsInHotArea(), OnEnteredHotArea, OnLeftHotArea);
        }

        /// <summary>
        /// At most one of the two events fires per call. When nothing changes, nothing is sent.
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
            sweetspotStrength.Value = _zone.GetActiveStrength();
        }
    }
}
