/*
 * Mirrors the activated state of an IActivated component as FSM events. On entry it sends the
 * event for the current state right away, then subscribes to the component's OnActivated and
 * OnDeactivated events so that later changes are relayed. If the component is missing, the action
 * finishes. OnExit unsubscribes and clears the cached reference.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnActivatedObject : FsmStateAction
    {
        [RequiredField] [CheckForComponent(typeof(IActivated))]
        public FsmOwnerDefault targetObject;

        public FsmEvent onActivated;
        public FsmEvent onDeactivated;

        private IActivated activator;

        public override void Reset()
        {
            onActivated = null;
            onDeactivated = null;
            activator = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            activator = FsmHelp.GetOwnerComponent<IActivated>(targetObject, this);
            if (activator != null)
            {
                // The current state is reported before subscribing, so a state entered while the
                // object is already active still gets onActivated without waiting for a change.
                if (activator.isActivated)
                {
                    Activator_OnActivated();
                }
                else
                {
                    Activator_OnDeactivated();
                }

                activator.OnActivated += Activator_OnActivated;
                activator.OnDeactivated += Activator_OnDeactivated;
            }
            else
            {
                Finish();
                return;
            }
        }

        public override void OnExit()
        {
            if (activator != null)
            {
                activator.OnActivated -= Activator_OnActivated;
                activator.OnDeactivated -= Activator_OnDeactivated;
                // Clearing the reference after unsubscribing keeps a second OnExit from touching
                // the old component.
                activator = null;
            }
        }

        private void Activator_OnDeactivated()
        {
            Fsm.Event(onDeactivated);
        }

        private void Activator_OnActivated()
        {
            Fsm.Event(onActivated);
        }
    }
}
