/*
 * Mirrors an InteractiveObject's state into Animator parameters. Start subscribes to four events
 * of the interactable and pushes the initial bools, and OnDestroy removes the same handlers. Each
 * interaction event refreshes the interactive and pressed bools at once. If a trigger ID is set,
 * it then fires that trigger after a configurable delay and refreshes the bools again. Proximity
 * events split one weight into an interactive share and a non-interactive share, and each share
 * drives its own bool and remapped float.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(InteractiveObject))]
public class InteractiveObjectAnimation : MonoBehaviour {

    [UnityEngine.SerializeField, DefaultSelf(PropertyFlags.NONE)]
    new public InteractiveObject interactable;
    [DefaultSelf(PropertyFlags.NONE)]
    public Animator animator;

    /// <summary>
    /// Animator parameter IDs are held as ints; for the two triggers, an ID of zero means no
    /// trigger is fired.
    /// </summary>
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "active")]
    public int boolIsInteractive;
    [AnimatorParamater(AnimatorControllerParameterType.Bool, "Pressed")]
    public int boolIsPressed;
    [AnimatorParamater(AnimatorControllerParameterType.Trigger, "activated")]
    public int triggerOnActivated;
    [AnimatorParamater(AnimatorControllerParameterType.Trigger, "interact")]
    public int triggerOnInteract;

    /// <summary>
    /// Seconds between an activation event and firing triggerOnActivated; it is read only when that
    /// trigger ID is non-zero.
    /// </summary>
    public float onActivatedDelay;
    public float onInteractDelay;

    [UnityEngine.SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "LanternNear")]
    private int boolCharacterIsNear;
    [AnimatorParamater(AnimatorControllerParameterType.Float, "interact")]
    public int floatProximityWeight;
    /// <summary>
    /// Both proximity floats go through this range's GetValue before reaching the animator.
    /// </summary>
    public FloatRange proximityWeightRange = new FloatRange(1f, 4f);

    [UnityEngine.SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "")]
    private int boolUninteractiveCharacterIsNear;
    [AnimatorParamater(AnimatorControllerParameterType.Float, "")]
    public int floatUninteractiveProximityWeight;

    [NonSerialized]
    protected bool _controllerNearby;
    [NonSerialized]
    protected float _controllerNearbyWeight;


    private void Start() {
        if (interactable == null) {
            interactable = GetComponent<InteractiveObject>();
        }
        if (interactable != null) {
            // Handlers are detached in OnDestroy, so the interactable no longer calls into this
            // component once it is destroyed.
            interactable.OnInteractiveStateChanged += Interactable_OnInteractiveStateChanged;
            interactable.OnInteractedWithObject += Interactable_OnInteractedWithObject;
            interactable.OnCharacterInteractedWithObject += Interactable_OnCharacterInteractedWithObject;
            interactable.OnCharacterProximityChange += Interactable_OnCharacterProximityChange;

            // The initial sync makes the animator match the current state before any event fires.
            AnimationUtils.SafeSetBool(animator, boolIsInteractive, interactable.isInteractive);
            AnimationUtils.SafeSetBool(animator, boolIsPressed, interactable.isInteracting);
        }
    }
    private void OnDestroy() {
        if (interactable != null) {
            interactable.OnInteractiveStateChanged -= Interactable_OnInteractiveStateChanged;
            interactable.OnInteractedWithObject -= Interactable_OnInteractedWithObject;
            interactable.OnCharacterInteractedWithObject -= Interactable_OnCharacterInteractedWithObject;
            interactable.OnCharacterProximityChange -= Interactable_OnCharacterProximityChange;
        }
    }

    private void Interactable_OnInteractedWithObject(InteractiveObject interactable, StageTimeObjectController controller) {
        // The bools are refreshed immediately and again after the delayed trigger, so a state
        // change during the delay still reaches the animator.
        Interactable_OnInteractiveStateChanged(interactable, controller);
        if (triggerOnActivated != 0) {
            // The callback reads the field this.interactable rather than the event argument, and
            // it reuses the captured controller.
            CoroutineRunner.DoAfterDelay(onActivatedDelay, () => {
                animator.SetTrigger(triggerOnActivated);
                Interactable_OnInteractiveStateChanged(this.interactable, controller);
            });
        }
    }
    private void Interactable_OnCharacterInteractedWithObject(InteractiveObject interactable, StageTimeObjectController controller) {
        Interactable_OnInteractiveStateChanged(interactable, controller);
        if (triggerOnInteract != 0) {
            // This works like the activation path but uses triggerOnInteract and onInteractDelay.
            CoroutineRunner.DoAfterDelay(onInteractDelay, () => {
                animator.SetTrigger(triggerOnInteract);
                Interactable_OnInteractiveStateChanged(this.interactable, controller);
            });
        }
    }
    private void Interactable_OnInteractiveStateChanged(InteractiveObject interactable, StageTimeObjectController controller) {
        AnimationUtils.SafeSetBool(animator, boolIsInteractive, interactable.isInteractive);
        AnimationUtils.SafeSetBool(animator, boolIsPressed, interactable.isInteracting);
    }
    private void Interactable_OnCharacterProximityChange(InteractiveObject interactable, StageTimeObjectController controller, float weight, bool isInteractive) {
        // Exactly one share carries the weight. With weight 0.6 and isInteractive true, the shares
        // are 0.6 and 0; with isInteractive false, they are 0 and 0.6.
        float interactiveProximityWeight = isInteractive ? weight : 0;
        float uninteractiveProximityWeight = weight - interactiveProximityWeight;
        AnimationUtils.SafeSetBool(animator, boolCharacterIsNear, interactiveProximityWeight > 0);
        AnimationUtils.SafeSetFloat(animator, floatProximityWeight, proximityWeightRange.GetValue(interactiveProximityWeight));

        // The non-interactive share is remapped through the same proximityWeightRange as the
        // interactive one.
        AnimationUtils.SafeSetBool(animator, boolUninteractiveCharacterIsNear, uninteractiveProximityWeight > 0);
        AnimationUtils.SafeSetFloat(animator, floatUninteractiveProximityWeight, proximityWeightRange.GetValue(uninteractiveProximityWeight));
    }
}
