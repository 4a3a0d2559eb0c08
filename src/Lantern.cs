/*
 * Acts as a carryable light vessel whose lit state lives entirely in an ElementalContainer: it
 * counts as lit whenever the container holds an elemental. Lighting goes through
 * ElementalManager.SpawnOnLantern and extinguishing kills everything in the container. The
 * container's received and lost callbacks then sync the animator bool and raise both per-instance
 * and static events. The static transfer methods move the lantern between LanternHolder objects,
 * which retarget its mimic bones. Start switches those bones to manual updating, and LateUpdate
 * then drives them each frame.
 */
using System;
using UnityEngine;

public class Lantern : MonoBehaviour, IEditModeBehaviour
{
    public Animator animator;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "isLit")]
    public int boolIsLit;

    [DefaultSelf(DefaultAttribute.PropertyFlags.DISABLED)]
    public ElementalContainer containerZone;
    /// <summary>
    /// LanternHolder.AttachLantern indexes these in parallel with its own attach bones, so this
    /// needs at least as many entries as any holder has bones.
    /// </summary>
    public MimicTransform[] lanternMimicBones;

    public MimicTransform.LerpSettings heroPutDownLantern = new MimicTransform.LerpSettings(AnimationCurveUtils.EaseIn, 1f, TimeType.RealTime);
    public MimicTransform.LerpSettings heroPickUpLantern = new MimicTransform.LerpSettings(AnimationCurveUtils.EaseOut, 1f, TimeType.RealTime);

    /// <summary>
    /// Shadows the component's own transform with the first mimic bone's transform, so anything
    /// reading lantern.transform gets the bone's position; lanternMimicBones must not be empty.
    /// </summary>
    public Transform transform
    {
        get { return this.lanternMimicBones[0].transform; }
    }

    public LanternHolder lanternHolder { get; private set; }

    public event Action<Lantern> OnReceivedLight;
    public static event Action<Lantern> OnReceivedLightGlobal;

    public event Action<Lantern> OnLostLight;
    public static event Action<Lantern> OnLostLightGlobal;

    public event Action<Lantern> OnLanternChangedHolder;

    public event Action<Lantern> OnLightVisiblyArrived;
    public static event Action<Lantern> OnLightVisiblyArrivedGlobal;

    public static event Action<Lantern, InteractiveObject> OnPlacedLantern;

    /// <summary>
    /// Serialized mirror of the lit state; only the two container callbacks rewrite it.
    /// </summary>
    [SerializeField]
    [ShowToggleAsButton("LIT", "Unlit", "isLit")]
    private bool _isLit;

    public bool isLit
    {
        // Reads the container live instead of the serialized _isLit field.
        get
        {
            return this.IsLit();
        }
        private set
        {
            if (!this.IsLit())
            {
                this.Light();
            }
            else
            {
                this.Extinguish();
            }
        }
    }

    public bool IsLit()
    {
        return containerZone.HasElemental();
    }

    public void LightVisiblyArrived()
    {
        this.OnLightVisiblyArrived.CallSafe(this);
        Lantern.OnLightVisiblyArrivedGlobal.CallSafe(this);
    }

    /// <summary>
    /// Arina maps to LanternArina. A Jumper, any other identifier, or a holder with no Character
    /// all map to LanternJumper. Requires lanternHolder to be set, because GetComponent is called
    /// on it directly.
    /// </summary>
    public StarLightGlob.LightHolder GetLightHolder()
    {
        Character comp = this.lanternHolder.GetComponent<Character>();
        if (comp != null)
        {
            if (comp.identifier == CharacterIdentifier.Arina)
            {
                return StarLightGlob.LightHolder.LanternArina;
            }

            if (comp.identifier == CharacterIdentifier.Jumper)
            {
                return StarLightGlob.LightHolder.LanternJumper;
            }
        }

        return StarLightGlob.LightHolder.LanternJumper;
    }

    public void ClearLanternTrails()
    {
        // GetElement is only reached while lit; every TrailRenderer under the held elemental drops
        // its recorded points.
        if (IsLit())
        {
            TrailRenderer[] trails = this.containerZone.GetElement().GetComponentsInChildren<TrailRenderer>();
            foreach (TrailRenderer trail in trails)
            {
                trail.Clear();
            }
        }
    }

    /// <summary>
    /// Lighting is indirect: the lit state, animator bool and events follow whatever containerZone
    /// reports afterwards, through its received callback.
    /// </summary>
    public void Light(Transform fromTx = null)
    {
        SingletonScriptableObject<ElementalManager>.instance.SpawnOnLantern(this, fromTx);
    }

    public void LightNoEase(Transform fromTx = null)
    {
        // Same as Light, but with a zero-duration QuickEase.
        SingletonScriptableObject<ElementalManager>.instance.SpawnOnLantern(this, fromTx, new Elemental.QuickEase() { duration = 0f });
    }

    public void BigLight(Transform fromTx = null)
    {
        // Also passes a Vector3 of (2, 2, 2) ahead of the zero-duration ease.
        SingletonScriptableObject<ElementalManager>.instance.SpawnOnLantern(this, fromTx, new Vector3(2, 2, 2), new Elemental.QuickEase() { duration = 0f });
    }

    public void Extinguish()
    {
        containerZone.KillAll();
    }

    protected void Start()
    {
        // Seeds the bool before subscribing. A lantern whose container is already filled raises no
        // received callback, so without this its bool would stay unset.
        if (animator != null)
        {
            animator.SetBool(boolIsLit, this.IsLit());
        }

        containerZone.OnRecievedElemental += this.ContainerZone_OnRecievedElemental;
        containerZone.OnLostElemental += this.ContainerZone_OnLostElemental;

        // MANUAL mode leaves each bone still until LateUpdate calls UpdateTransform.
        foreach (MimicTransform mimic in this.lanternMimicBones)
        {
            mimic.updateMode = MimicTransform.UpdateMode.MANUAL;
        }
    }

    /// <summary>
    /// Removes exactly the two handlers Start added.
    /// </summary>
    private void OnDestroy()
    {
        containerZone.OnRecievedElemental -= this.ContainerZone_OnRecievedElemental;
        containerZone.OnLostElemental -= this.ContainerZone_OnLostElemental;
    }

    private void LateUpdate()
    {
        foreach (MimicTransform mimic in this.lanternMimicBones)
        {
            mimic.UpdateTransform();
        }
    }

    private void ContainerZone_OnRecievedElemental(ElementalContainer container, Elemental element)
    {
        // Recomputed from the container rather than assumed, so the flag reflects whatever remains
        // after the change; the animator is set before any event handler runs.
        _isLit = containerZone.HasElemental();
        if (animator != null)
        {
            animator.SetBool(boolIsLit, _isLit);
        }

        this.OnReceivedLight.CallSafe(this);
        Lantern.OnReceivedLightGlobal.CallSafe(this);
    }

    private void ContainerZone_OnLostElemental(ElementalContainer container, Elemental element)
    {
        _isLit = containerZone.HasElemental();
        if (animator != null)
        {
            animator.SetBool(boolIsLit, _isLit);
        }

        this.OnLostLight.CallSafe(this);
        Lantern.OnLostLightGlobal.CallSafe(this);
    }

    public bool CanRecieveElemental()
    {
        return !containerZone.HasElemental();
    }

    /// <summary>
    /// True only when exactly one holder has a lantern. Example: a has one and b is empty gives
    /// true; both full or both empty gives false.
    /// </summary>
    public static bool CanTransfer(LanternHolder a, LanternHolder b)
    {
        return (a.HasLantern() && b.HasLantern() == false) ||
               (b.HasLantern() && a.HasLantern() == false);
    }

    /// <summary>
    /// No lerp settings are passed, so the bones snap to the holder's attach bones.
    /// </summary>
    public void Initialise(LanternHolder startingHolder)
    {
        startingHolder.AttachLantern(this);
        this.lanternHolder = startingHolder;
        this.OnLanternChangedHolder.CallSafe(this);
    }

    /// <summary>
    /// Direction is chosen by which holder currently has the lantern; CanTransfer tells whether
    /// exactly one does.
    /// </summary>
    public static void Transfer(LanternHolder a, LanternHolder b)
    {
        if (a.HasLantern())
        {
            TransferFromTo(a, b);
        }
        else
        {
            TransferFromTo(b, a);
        }
    }

    /// <summary>
    /// Order matters: the source unsubscribes and clears its reference before the target attaches
    /// and subscribes. That way the lantern's light events reach only the new holder. The lerp
    /// settings are passed through, and AttachLantern snaps instead of lerping when they are not
    /// valid.
    /// </summary>
    public static void TransferFromTo(LanternHolder a, LanternHolder b, MimicTransform.LerpSettings lerpSettings = default(MimicTransform.LerpSettings))
    {
        Lantern lantern = a.RemoveLantern();
        b.AttachLantern(lantern, lerpSettings);
        lantern.lanternHolder = b;

        lantern.OnLanternChangedHolder.CallSafe(lantern);
    }

    public void SetLightState(StarLightGlob.LightState state, float weight)
    {
        // Skipped while unlit, since there is no elemental to write to; LanternHolder calls this
        // whenever nearby interactables or the light change.
        if (this.IsLit())
        {
            this.containerZone.GetElement().elementAnimator.lightState = state;
            this.containerZone.GetElement().elementAnimator.excitementLevel = weight;
        }
    }

    /// <summary>
    /// Only raises the static event; the lantern's holder is left as it is.
    /// </summary>
    public void PlaceLantern(InteractiveObject interactiveObject)
    {
        Lantern.OnPlacedLantern.CallSafe(this, interactiveObject);
    }
}
