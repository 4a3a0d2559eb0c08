/*
 * Snapshot marker variant that backs LevelsRemaining and SequenceDiscovered with their own
 * animator parameters. Resolve becomes asynchronous: it stores the callback and fires a trigger,
 * and FinishedSnapshotResolve later runs the stored callback.
 */
using System;
using UnityEngine;


public class MapGameLevelAnimatorSnapshot : MapGameLevelAnimator {

	[SerializeField, AnimatorParamater(AnimatorControllerParameterType.Int, "LevelsRemaining")]
	private int intLevelsRemaining;
    public override int LevelsRemaining {
        get {
			return animator.GetInteger(intLevelsRemaining);
        }
        set {
            AnimationUtils.SafeSetInteger(animator, this.intLevelsRemaining, value);
        }
    }

	[SerializeField, AnimatorParamater(AnimatorControllerParameterType.Trigger, "ResolveSnapshot")]
	private int triggerShowConstellationResolve;

	[SerializeField, AnimatorParamater(AnimatorControllerParameterType.Bool, "SequenceDiscovered")]
	private int boolDiscoveredSequence;
    public override bool SequenceDiscovered {
        get {
			return animator.GetBool(boolDiscoveredSequence);
        }
        set {
            AnimationUtils.SafeSetBool(animator, boolDiscoveredSequence, value);
        }
    }

	[SerializeField, AnimatorParamater(AnimatorControllerParameterType.Trigger, "SequenceJustDiscovered")]
	private int triggerJustDiscovered;

    /// <summary>
    /// Not serialized, so the callback lives only in memory; each Resolve replaces the previous
    /// one.
    /// </summary>
    [NonSerialized]
    System.Action resolveCallback;

    public override void Resolve(Action callbackWhenFinished) {
        resolveCallback = callbackWhenFinished;
        AnimationUtils.SafeSetTrigger(animator, triggerShowConstellationResolve);
    }

    public override void TriggerJustDiscovered()
    {
        AnimationUtils.SafeSetTrigger(animator, triggerJustDiscovered);
    }

    /// <summary>
    /// The stored field is not cleared, so each call runs the same callback again.
    /// </summary>
    public void FinishedSnapshotResolve() {
        resolveCallback.CallSafe();
    }
}
