/*
 * Moves a floating light between holders: a container that owns it, a lantern whose light holder
 * it follows, and end points where it is destroyed. Each transfer clears tracking, updates the
 * owner and lantern, then calls FlyToTransform, which either runs the FlyToTarget coroutine or
 * snaps at once. After arrival, LateUpdate keeps flyingTransform pinned to the target, and
 * OnDestroy clears the owner so a destroyed light leaves its container.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A little floating light that can activate light bridges
/// </summary>
public class Elemental : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)] public StarLightGlob elementAnimator;

    [DefaultSelf(PropertyFlags.NONE)] public Transform flyingTransform;

    /// <summary>
    /// Set when a flight ends or an instant move happens; while it is set, LateUpdate copies its
    /// position onto flyingTransform every frame.
    /// </summary>
    [System.NonSerialized] private Transform worldTrackingTransform = null;

    /// <summary>
    /// Non-null only while a FlyToTarget coroutine started by FlyToTransform is running; that
    /// coroutine resets it when it ends.
    /// </summary>
    private Coroutine activeCoroutine = null;

    public Elemental.QuickEase lightBridgeAbsorb;
    public Elemental.QuickEase beaconAbsorb;
    public Elemental.QuickEase toLantern;
    public Elemental.QuickEase toVacuum;
    public Elemental.QuickEase toVoid;

    [System.NonSerialized] private ElementalContainer _owner;
    [System.NonSerialized] private Lantern _lantern;

    #region Properties

    public ElementalContainer currentOwner
    {
        get
        {
            return _owner;
        }

        // The old owner is told first, and its RemoveElemental clears it only if it still holds
        // this light. The new owner then overwrites its slot and raises its received event, so
        // assigning the same owner again raises lost and then received.
        set
        {
            if (_owner != null)
            {
                _owner.RemoveElemental(this);
            }

            _owner = value;

            if (_owner != null)
            {
                _owner.AddElemental(this);
            }
        }
    }

    public Lantern lantern
    {
        get
        {
            return _lantern;
        }

        set
        {
            if (_lantern != value)
            {
                if (_lantern != null)
                {
                    _lantern.OnLanternChangedHolder -= Lantern_OnLanternChangedHoder;
                }

                _lantern = value;
                if (_lantern != null)
                {
                    _lantern.OnLanternChangedHolder += Lantern_OnLanternChangedHoder;
                }

                // Called directly so the holder updates at once, not only on the lantern's next
                // change; a null lantern leaves the holder as it was.
                Lantern_OnLanternChangedHoder(value);
            }
        }
    }

    #endregion

    private void OnDestroy()
    {
        currentOwner = null;
    }

    public bool IsTransferring()
    {
        return activeCoroutine != null;
    }

    private void LateUpdate()
    {
        if (worldTrackingTransform != null)
        {
            flyingTransform.position = worldTrackingTransform.position;
        }
    }

    public IEnumerator FlyToTarget(Transform target, QuickEase easing, System.Action OnFinished = null)
    {
        worldTrackingTransform = null;

        // The timer starts negative so the delay runs first: with delay 0.5 and duration 2,
        // nothing moves for half a second, then the curve is sampled from 0 to 1 over two seconds.
        var timer = -easing.delay;

        elementAnimator.isTransferring = true;
        while (timer < easing.duration)
        {
            timer += Time.deltaTime;
            if (timer < 0.0f)
            {
                yield return null;
                continue;
            }

            var currentTime = easing.curve.Evaluate(timer / easing.duration);

            flyingTransform.position = Vector3.Lerp(
                this.transform.position,
                target.position,
                currentTime);

            yield return null;
        }

        // Snaps exactly onto the target because the last sampled time is usually below 1, then
        // hands over to LateUpdate tracking.
        flyingTransform.position = target.position;
        worldTrackingTransform = target;

        OnFinished?.Invoke();

        elementAnimator.isTransferring = false;
        activeCoroutine = null;
    }

    public void TransferToLantern(Lantern lantern)
    {
        worldTrackingTransform = null;

        elementAnimator.TriggerFlowerToLantern();

        AttachToContainer(lantern.containerZone, toLantern, lantern.LightVisiblyArrived);
        this.lantern = lantern;
    }

    public void TransferToLantern(Lantern lantern, QuickEase customEase)
    {
        worldTrackingTransform = null;

        elementAnimator.TriggerFlowerToLantern();

        AttachToContainer(lantern.containerZone, customEase, lantern.LightVisiblyArrived);
        this.lantern = lantern;
    }

    public void TransferToVacuum(InteractiveVacuum vacuum)
    {
        worldTrackingTransform = null;

        lantern = null;

        elementAnimator.TriggerLanternToLungus();

        AttachToContainer(vacuum.elementalArea, toVacuum, Die);
    }

    public void TransferToBeacon(EndBeacon vacuum)
    {
        worldTrackingTransform = null;

        elementAnimator.TriggerLanternToBeacon();

        currentOwner = null;
        lantern = null;

        // The owner and lantern are cleared first, so the light belongs to nothing while it flies,
        // and Die destroys it on arrival.
        FlyToTransform(vacuum.aborbsLightHere, beaconAbsorb, Die);
    }

    public void TransferToVoid(Transform voidPosition)
    {
        worldTrackingTransform = null;

        elementAnimator.TriggerFlowerToLantern();

        currentOwner = null;
        lantern = null;

        System.Action OnFinish = () =>
        {
            // The animator trigger fires once at departure and again on arrival, just before
            // destruction.
            elementAnimator.TriggerFlowerToLantern();
            Die();
        };

        FlyToTransform(voidPosition, toVoid, OnFinish);
    }

    public void TransferToLightBridge(InteractiveLightBridge bridge)
    {
        worldTrackingTransform = null;

        elementAnimator.TriggerLanternToBridge();

        currentOwner = null;
        lantern = null;

        FlyToTransform(bridge.aborbsLightHere, lightBridgeAbsorb, Die);
    }

    private void Lantern_OnLanternChangedHoder(Lantern lantern)
    {
        if (lantern != null)
        {
            elementAnimator.holder = lantern.GetLightHolder();
        }
    }

    public virtual void Die()
    {
        lantern = null;

        // Destruction runs OnDestroy, which clears the owner and so removes the light from its
        // container.
        Destroy(gameObject);
    }

    #region Generic functions
    
    public void AttachToContainer(ElementalContainer container, QuickEase easing, System.Action OnFinished = null)
    {
        currentOwner = container;
        FlyToTransform(container.attachPoint, easing, OnFinished);
    }

    public void FlyToTransform(Transform tx, QuickEase easing, System.Action OnFinished = null)
    {
        // A null easing, or one with no total time, moves the light instantly. Tracking starts and
        // OnFinished runs before this call returns, no coroutine starts, and IsTransferring stays
        // false.
        if (easing != null && (easing.delay + easing.duration) > 0.0f)
        {
            if (activeCoroutine != null)
            {
                // Only one flight runs at a time; a stopped flight never calls its OnFinished.
                StopCoroutine(activeCoroutine);
            }

            activeCoroutine = StartCoroutine(FlyToTarget(tx, easing, OnFinished));
            
        }
        else
        {
            worldTrackingTransform = tx;
            OnFinished?.Invoke();
        }
    }

    #endregion

    /// <summary>
    /// Timing for one flight: delay is the seconds before motion, duration is the seconds of
    /// motion, and the curve maps normalised time 0..1 to the interpolation factor.
    /// </summary>
    [System.Serializable]
    public class QuickEase
    {
        public float delay;

        public float duration = 1.0f;

        public AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    }
}
