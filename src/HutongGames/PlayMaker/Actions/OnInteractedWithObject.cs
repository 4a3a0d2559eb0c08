/*
 * Sends onDidInteract when a particular InteractiveObject reports an interaction. OnEnter resolves
 * the target GameObject and its InteractiveObject, logs an error and finishes if either is
 * missing, and otherwise subscribes to OnInteractedWithObject. OnExit unsubscribes. While
 * subscribed, the action stays running and can send the event any number of times.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    public class OnInteractedWithObject : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(InteractiveObject))]
        public FsmOwnerDefault interactable;

        public FsmEvent onDidInteract;

        private InteractiveObject targetInteractable;

        public override void Reset()
        {
            interactable = null;
            targetInteractable = null;
            base.Reset();
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(interactable);
            if (go == null)
            {
                // The log context is the FSM owner, because no target object was found to point
                // at.
                UnityEngine.Debug.LogErrorFormat(Owner, "Failed to find interactable for OnInteractedWithObject");
                Finish();
                return;
            }

            targetInteractable = go.GetComponent<InteractiveObject>();
            if (targetInteractable == null)
            {
                UnityEngine.Debug.LogErrorFormat(go, "Failed to find InteractiveObject on {0}", go);
                Finish();
                return;
            }

            targetInteractable.OnInteractedWithObject += InteractiveObject_OnInteractedWithObject;
        }

        private void InteractiveObject_OnInteractedWithObject(InteractiveObject interacted,
            StageTimeObjectController interactee)
        {
            // The sender is compared with the stored target, so only that object's interactions
            // count. The interactee is ignored.
            if (interacted == targetInteractable)
            {
                Fsm.Event(onDidInteract);
            }
        }

        public override void OnExit()
        {
            // The null check covers entries that finished before subscribing.
            if (targetInteractable != null)
            {
                targetInteractable.OnInteractedWithObject -= InteractiveObject_OnInteractedWithObject;
            }

            base.OnExit();
        }
    }
}
