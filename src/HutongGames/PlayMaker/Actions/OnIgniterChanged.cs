/*
 * Reports whether an InteractiveIgnitable is lit, sending onHasFire or onNoFire. The component is
 * looked up on the target GameObject, and the action finishes if either the object or the
 * component is missing. With everyFrame set, OnUpdate repeats the check and sends an event every
 * frame, whatever the previous result was.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnIgniterChanged : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The Scene Time to trigger for.")]
        [CheckForComponent(typeof(InteractiveIgnitable))]
        public FsmOwnerDefault _igniter;

        public bool everyFrame;
        private InteractiveIgnitable igniter;

        public FsmEvent onHasFire;
        public FsmEvent onNoFire;

        public override void Reset()
        {
            everyFrame = true;
            igniter = null;
            _igniter = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(_igniter);
            if (go == null)
            {
                Finish();
                return;
            };

            igniter = go.GetComponent<InteractiveIgnitable>();
            if (igniter == null)
            {
                Finish();
                return;
            }

            // One event is always sent on entry. Only everyFrame decides whether checking
            // continues.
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
            if (igniter.IsLit())
            {
                Fsm.Event(onHasFire);
            }
            else
            {
                Fsm.Event(onNoFire);
            }
        }
    }
}
