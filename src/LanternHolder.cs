/*
 * Holds at most one Lantern, binds its mimic bones to this object's attach bones, and forwards the
 * lantern's light changes as OnElementalStateChanged. It also keeps a weight for each nearby
 * InteractiveObject. Every change to that set, or to the light, recomputes a LightState and pushes
 * it to the lantern. Subscription to the lantern's events is tracked by initialisedListener: it is
 * made in AttachLantern, or lazily when a handler is added, and RemoveLantern undoes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LanternHolder : MonoBehaviour
{
    [SerializeField]
    private Transform[] attachToBones;

    /// <summary>
    /// Prevents subscribing to the same lantern twice; kept out of serialization so it starts
    /// false.
    /// </summary>
    [NonSerialized]
    private bool initialisedListener;

    /// <summary>
    /// Higher weight is treated as closer by GetClosestObject; entries stay until
    /// ClearNearInteractable removes them.
    /// </summary>
    private Dictionary<InteractiveObject, float> nearbyInteractables = new Dictionary<InteractiveObject, float>();

    public Transform[] attachBones
    {
        get { return this.attachToBones; }
    }

    public Lantern lantern { get; private set; }

    public ElementalContainer elementContainer
    {
        get
        {
            if (this.lantern != null) { return this.lantern.containerZone; }
            return null;
        }
    }

    public void ClearLanternTrails()
    {
        if (this.HasLantern())
        {
            this.lantern.ClearLanternTrails();
        }
    }

    public bool HasLantern()
    {
        return this.lantern != null;
    }

    public bool HasLight()
    {
        return HasLantern() && this.lantern.IsLit();
    }

    public bool CanTakeElement()
    {
        return HasLantern() && !HasLight();
    }

    private event Action _OnElementalStateChanged;

    public event Action OnElementalStateChanged
    {
        add
        {
            // If a handler is added before any lantern is held, AttachLantern makes the lantern
            // hooks later instead.
            if (!this.initialisedListener && this.lantern != null)
            {
                this.lantern.OnLostLight += this.Lantern_OnLostElemental;
                this.lantern.OnReceivedLight += this.Lantern_OnRecievedElemental;
                this.initialisedListener = true;
            }

            this._OnElementalStateChanged += value;
        }
        remove
        {
            this._OnElementalStateChanged -= value;
        }
    }

    /// <summary>
    /// Subscribers are notified first, then the light state is pushed; SetLightState ignores it if
    /// the lantern has just gone out.
    /// </summary>
    private void Lantern_OnLostElemental(Lantern container)
    {
        this._OnElementalStateChanged.CallSafe();
        this.UpdateElementalState();
    }

    private void Lantern_OnRecievedElemental(Lantern container)
    {
        this._OnElementalStateChanged.CallSafe();
        this.UpdateElementalState();
    }

    /// <summary>
    /// Add-or-update. Every call recomputes the light state, even when the weight is unchanged.
    /// </summary>
    public void SetNearInteractable(InteractiveObject interactable, float weight)
    {
        if (!this.nearbyInteractables.ContainsKey(interactable))
        {
            this.nearbyInteractables.Add(interactable, weight);
        }
        else
        {
            this.nearbyInteractables[interactable] = weight;
        }

        this.UpdateElementalState();
    }

    public void ClearNearInteractable(InteractiveObject interactable)
    {
        // Recomputes only when the object was actually present.
        if (this.nearbyInteractables.Remove(interactable))
        {
            this.UpdateElementalState();
        }
    }

    /// <summary>
    /// Linear scan for the largest weight; weights of zero or below are never chosen. Example: {A:
    /// 0.3, B: 0.7} returns B with 0.7, and {A: 0} returns null with weight 0.
    /// </summary>
    public InteractiveObject GetClosestObject(out float weight)
    {
        weight = 0f;
        InteractiveObject closest = null;
        foreach (KeyValuePair<InteractiveObject, float> kvp in this.nearbyInteractables)
        {
            if (kvp.Value > weight)
            {
                closest = kvp.Key;
                weight = kvp.Value;
            }
        }

        return closest;
    }

    /// <summary>
    /// Returns on the first matching entry in dictionary order, not the heaviest one.
    /// InteractiveVacuum gives Scared, and InteractiveLightBridge or InteractiveIgnitable gives
    /// Excited, each with that entry's weight. Otherwise the result is None with weight 0.
    /// </summary>
    private StarLightGlob.LightState GetLightState(out float weight)
    {
        foreach (KeyValuePair<InteractiveObject, float> kvp in this.nearbyInteractables)
        {
            if (kvp.Key is InteractiveVacuum)
            {
                weight = kvp.Value;
                return StarLightGlob.LightState.Scared;
            }

            if (kvp.Key is InteractiveLightBridge || kvp.Key is InteractiveIgnitable)
            {
                weight = kvp.Value;
                return StarLightGlob.LightState.Excited;
            }
        }

        weight = 0f;
        return StarLightGlob.LightState.None;
    }

    private void UpdateElementalState()
    {
        if (HasLantern())
        {
            float weight;
            StarLightGlob.LightState state = this.GetLightState(out weight);
            this.lantern.SetLightState(state, weight);
        }
    }

    /// <summary>
    /// Only the lantern's first mimic bone is consulted.
    /// </summary>
    public bool IsTransferring()
    {
        return this.lantern != null &&
               this.lantern.lanternMimicBones[0].IsTransferring();
    }

    /// <summary>
    /// The loop runs over this holder's bone count and applies to the held lantern's matching
    /// bones, so a lantern must be held.
    /// </summary>
    public void SetLerpFinishTime(float newLerpTime)
    {
        for (int i = 0; i < this.attachToBones.Length; i++)
        {
            this.lantern.lanternMimicBones[i].SetLerpFinishTime(newLerpTime);
        }
    }

    public void AdjustLerpTime(float durationDelta)
    {
        for (int i = 0; i < this.attachToBones.Length; i++)
        {
            this.lantern.lanternMimicBones[i].AdjustLerpTime(durationDelta);
        }
    }

    /// <summary>
    /// Lerps each lantern bone to its attach bone when the settings are valid in play mode;
    /// otherwise it assigns the targets directly. Outside play mode the holder's lantern reference
    /// and subscriptions are left untouched.
    /// </summary>
    public void AttachLantern(Lantern lantern, MimicTransform.LerpSettings lerpSettings = default(MimicTransform.LerpSettings))
    {
        if (lerpSettings.IsValid() && Application.isPlaying)
        {
            for (int i = 0; i < this.attachToBones.Length; i++)
            {
                lantern.lanternMimicBones[i].LerpToNewTransform(this.attachToBones[i], lerpSettings);
            }
        }
        else
        {
            for (int i = 0; i < this.attachToBones.Length; i++)
            {
                lantern.lanternMimicBones[i].target = this.attachToBones[i];
            }
        }

        if (Application.isPlaying)
        {
            // RemoveLantern resets this flag, so a holder that receives a lantern after giving one
            // away subscribes again.
            if (!this.initialisedListener)
            {
                lantern.OnLostLight += this.Lantern_OnLostElemental;
                lantern.OnReceivedLight += this.Lantern_OnRecievedElemental;
                this.initialisedListener = true;
            }

            this.lantern = lantern;
            this._OnElementalStateChanged.CallSafe();
        }
    }

    /// <summary>
    /// Unsubscribes before clearing the reference, then notifies subscribers while HasLantern is
    /// already false; requires a held lantern.
    /// </summary>
    public Lantern RemoveLantern()
    {
        lantern.OnLostLight -= this.Lantern_OnLostElemental;
        lantern.OnReceivedLight -= this.Lantern_OnRecievedElemental;
        this.initialisedListener = false;

        Lantern result = this.lantern;
        this.lantern = null;
        this._OnElementalStateChanged.CallSafe();

        return result;
    }
}
