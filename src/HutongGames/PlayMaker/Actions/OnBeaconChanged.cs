/*
 * Reports whether an EndBeacon is lit, sending onSolved or onNotSolved. The beacon comes from the
 * _beacon field if it holds an EndBeacon, and otherwise from EndBeacon.GetActiveBeacon. With
 * everyFrame set, the check repeats in OnUpdate and sends an event on every frame, not only when
 * the state changes.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnBeaconChanged : FsmStateAction
    {
        [CheckForComponent(typeof(EndBeacon))]
        public FsmObject _beacon;

        public bool everyFrame;
        
        private EndBeacon beacon;

        public FsmEvent onSolved;
        public FsmEvent onNotSolved;

        public override void Reset()
        {
            everyFrame = true;
            beacon = null;
            _beacon = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            beacon = _beacon.Value as EndBeacon;
            if (beacon == null)
            {
                // An empty or non-beacon field falls back to whichever beacon GetActiveBeacon
                // returns.
                beacon = EndBeacon.GetActiveBeacon();
            }

            if (beacon == null)
            {
                Finish();
                return;
            }

            // One check always runs on entry, even when everyFrame is off.
            DoCheck();
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoCheck();
        }

        private void DoCheck()
        {
            if (beacon.IsLit())
            {
                Fsm.Event(onSolved);
            }
            else
            {
                Fsm.Event(onNotSolved);
            }
        }
    }
}
