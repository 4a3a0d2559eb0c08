/*
 * Wraps a light glob's Animator. Each public property stores its value and writes the matching
 * animator parameter through AnimationUtils. The transition methods set holder before firing their
 * trigger, so the holder parameters are already current when the transition fires. The enums'
 * integer values are exactly what the animator receives, so renumbering them changes animator
 * behaviour.
 */
using UnityEngine;

public class StarLightGlob : MonoBehaviour
{
    /// <summary>
    /// LanternJumper and LanternUnknown have distinct values 2 and 3, so the animator can tell them apart.
    /// </summary>
    public enum LightHolder
    {
        FlowerClosed = -1,
        FlowerOpen = 0,
        LanternArina = 1,
        LanternJumper = 2,
        LanternUnknown = 3,
        Lungus = 4,
        LightBridge = 5,
        Beacon = 6,
    }

    /// <summary>
    /// Cast straight to the animator int; Scared is -1, so the parameter receives negative values.
    /// </summary>
    public enum LightState
    {
        Scared = -1,
        None = 0,
        Excited = 1,
    }

    [DefaultSelf(DefaultAttribute.PropertyFlags.DISABLED)]
    [SerializeField]
    private Animator animator;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "")]
    [SerializeField]
    private int boolFlowerOpen;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "")]
    [SerializeField]
    private int triggerFlowerToLantern;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "")]
    [SerializeField]
    private int triggerLanternToLungus;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "")]
    [SerializeField]
    private int triggerLanternToBridge;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "")]
    [SerializeField]
    private int triggerLanternToBeacon;

    [Infobox("-1 = FlowerClosed, 0 = FlowerOpen, 1 = Arina, 2 = Jumper, 3 = Unknown, 4 = Lungus, 5 = Artifact", InfoboxAttribute.MessageType.Info)]
    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Int, "")]
    [SerializeField]
    private int intLightHolder;

    [Infobox("-1 = Scared, 0 = Neutral, 1 = Excited", InfoboxAttribute.MessageType.Info)]
    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Int, "")]
    [SerializeField]
    private int intLightState;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "")]
    [SerializeField]
    private int boolAffectingLightPhobic;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "")]
    [SerializeField]
    private int boolIsTransferring;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Float, "")]
    [SerializeField]
    private int floatExcitementLevel;

    /// <summary>
    /// Backing fields hold the last value written; the getters never read back from the animator.
    /// </summary>
    private LightHolder _holder;
    private LightState _lightState;
    private float _excitementLevel;
    private bool _affectingLightPhobic;
    private bool _isTransferring;

    public LightHolder holder
    {
        get
        {
            return this._holder;
        }
        set
        {
            AnimationUtils.SafeSetInteger(this.animator, this.intLightHolder, (int)value);
            // Every holder other than FlowerClosed counts as open. Example: setting Beacon writes
            // int 6 and bool true.
            AnimationUtils.SafeSetBool(this.animator, this.boolFlowerOpen, value != LightHolder.FlowerClosed);
            this._holder = value;
        }
    }

    public LightState lightState
    {
        get
        {
            return this._lightState;
        }
        set
        {
            AnimationUtils.SafeSetInteger(this.animator, this.intLightState, (int)value);
            this._lightState = value;
        }
    }

    public float excitementLevel
    {
        get
        {
            return this._excitementLevel;
        }
        set
        {
            AnimationUtils.SafeSetFloat(this.animator, this.floatExcitementLevel, value);
            this._excitementLevel = value;
        }
    }

    public bool affectingLightPhobic
    {
        get
        {
            return this._affectingLightPhobic;
        }
        set
        {
            AnimationUtils.SafeSetBool(this.animator, this.boolAffectingLightPhobic, value);
            this._affectingLightPhobic = value;
        }
    }

    public bool isTransferring
    {
        get
        {
            return this._isTransferring;
        }
        set
        {
            AnimationUtils.SafeSetBool(this.animator, this.boolIsTransferring, value);
            this._isTransferring = value;
        }
    }

    /// <summary>
    /// Unlike the other transitions, this one leaves holder unchanged.
    /// </summary>
    public void TriggerFlowerToLantern()
    {
        this.SetTrigger(this.triggerFlowerToLantern);
    }

    public void TriggerLanternToLungus()
    {
        // Holder is written first so the int and bool parameters already show Lungus when the
        // trigger fires; the bridge and beacon methods follow the same order.
        this.holder = LightHolder.Lungus;
        this.SetTrigger(this.triggerLanternToLungus);
    }

    public void TriggerLanternToBridge()
    {
        this.holder = LightHolder.LightBridge;
        this.SetTrigger(this.triggerLanternToBridge);
    }

    public void TriggerLanternToBeacon()
    {
        this.holder = LightHolder.Beacon;
        this.SetTrigger(this.triggerLanternToBeacon);
    }

    private void SetTrigger(int trig)
    {
        // A zero hash skips the call. Unlike the properties, this calls the animator directly, so
        // animator must be assigned.
        if (trig != 0)
        {
            this.animator.SetTrigger(trig);
        }
    }
}
