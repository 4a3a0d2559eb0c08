/*
 * Wraps the Animator of a map level marker, exposing its bool, trigger and float parameters as
 * properties and methods. Setters route through AnimationUtils.SafeSet calls, while getters read
 * the animator directly and so need it assigned. The virtual members for levels remaining,
 * sequence discovery, resolve and just-discovered supply plain defaults that a subclass can
 * override.
 */
using System;
using UnityEngine;


public class MapGameLevelAnimator : MonoBehaviour {

    public Animator animator;

    /// <summary>
    /// Each int holds an animator parameter id picked through the attribute and used by the
    /// matching property.
    /// </summary>
    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "selected")]
    private int boolSelected;
    public bool Selected {
        get {
            return animator.GetBool(boolSelected);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolSelected, value);
        }
    }

    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "unlocked")]
    private int boolUnlocked;
    public bool Unlocked {
        get {
            return animator.GetBool(boolUnlocked);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolUnlocked, value);
        }
    }

    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "discovered")]
    private int boolDiscovered;
    public bool Discovered {
        get {
            return animator.GetBool(boolDiscovered);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolDiscovered, value);
        }
    }

    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "memoryUnlocked")]
    private int boolMemoryUnlocked;
    public bool MemoryUnlocked {
        get {
            return animator.GetBool(boolMemoryUnlocked);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolMemoryUnlocked, value);
        }
    }

    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "memorySelected")]
    private int boolMemorySelected;
    public bool MemoryActive {
        get {
            return animator.GetBool(boolMemorySelected);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolMemorySelected, value);
        }
    }

    /// <summary>
    /// Trigger ids fired by EnterLevel and SnapSelect respectively.
    /// </summary>
    [ SerializeField, AnimatorParamater(AnimatorControllerParameterType.Trigger, "onEnterLevel")]
    private int triggerOnEnteredLevel;

    [SerializeField, AnimatorParamater(AnimatorControllerParameterType.Trigger, "SnapSelect")]
    private int triggerSnapSelect;

    /// <summary>
    /// Float parameter read and written through DistanceToBoat.
    /// </summary>
    [AnimatorParamater(AnimatorControllerParameterType.Float, "BoatProximity")]
    public int offsetToBoat;

    public void EnterLevel() {

        AnimationUtils.SafeSetTrigger(animator, triggerOnEnteredLevel);
    }

    public float DistanceToBoat{
        get{
            return animator.GetFloat(offsetToBoat);
        }set{
            AnimationUtils.SafeSetFloat(animator, offsetToBoat, value);
        }
    }

    /* Intro, interlude methods */
    public virtual int LevelsRemaining{
        set{}
        get{return 0;}
    }

    public virtual bool SequenceDiscovered{
        set{}
        // Base default reports Unlocked, and assigned values are discarded.
        get{return Unlocked;}
    }

    /// <summary>
    /// With no resolve animation here, the callback runs at once.
    /// </summary>
    public virtual void Resolve(Action callbackWhenFinished) {
        callbackWhenFinished.CallSafe();
    }

    public virtual void TriggerJustDiscovered() {
    }

    public void Deselect() {
        this.Selected = false;
    }

    /// <summary>
    /// Fires the snap trigger and sets Selected in the same call, so the animator receives both
    /// together.
    /// </summary>
    public void SnapSelect()
    {
		AnimationUtils.SafeSetTrigger(animator, triggerSnapSelect);
        this.Selected = true;
    }
}
