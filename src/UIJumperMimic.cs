/*
 * Mirrors the lantern state of one or more LanternHolders in the UI. Whenever any holder's
 * elemental state changes, it toggles the lantern and light objects and the animator bools. Start
 * merges the legacy single-holder field into the array, subscribes to every holder, then takes an
 * initial reading. Each frame it can also light the lantern of the first holder that has one, when
 * the linked flower is on within a time window offset from the stage animator's start time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using FormerlySerializedAsAttribute = UnityEngine.Serialization.FormerlySerializedAsAttribute;

public class UIJumperMimic : MonoBehaviour {



	/// <summary>
	/// Legacy single reference kept for serialized data; Start appends it to mimicLanternHolders if
	/// it is not already there.
	/// </summary>
	[HideInInspector, SerializeField, FormerlySerializedAs("mimicLanternHolder")]
	public LanternHolder _mimicLanternHolder;
    public LanternHolder[] mimicLanternHolders = new LanternHolder[0];

    [Header("Timeline flower trigger")]
    public UILightFlower flower;
    /// <summary>
    /// Window added to animatorController.startTime in Update to decide when the flower may light
    /// the lantern.
    /// </summary>
    public FloatRange triggerRangeAfterStart = new FloatRange(1f, 2f);
    [DefaultParent(PropertyFlags.NONE)]
    public SimpleStageTimeAnimator animatorController;

    [Header("Toggle Sprites")]
	public GameObject UILightObject;
	public GameObject UILanternObject;

	[Header("Animate Lantern State")]
	public Animator animator;
	[AnimatorParamater(AnimatorControllerParameterType.Bool)] public int boolHasLantern;
	[AnimatorParamater(AnimatorControllerParameterType.Bool)] public int boolHasLight;


	void Start() {

		if (mimicLanternHolders == null) {
			mimicLanternHolders = new LanternHolder[0];
		}

		if (_mimicLanternHolder != null && mimicLanternHolders.Contains(_mimicLanternHolder) == false) {
			mimicLanternHolders = mimicLanternHolders.AddItemToArray(_mimicLanternHolder);
		}

		for (int i = 0; i < mimicLanternHolders.Length; i++) {
			mimicLanternHolders[i].OnElementalStateChanged += MimicLanternHolder_OnElementalStateChanged;
		}

		// Called once directly so the UI shows the current state before any change event fires.
		MimicLanternHolder_OnElementalStateChanged();
	}

	/// <summary>
	/// Returns the first holder in array order that has a lantern, or null; only that holder drives
	/// the display and the lighting.
	/// </summary>
	LanternHolder GetHolderWithLantern() {
		for (int i = 0; i < mimicLanternHolders.Length; i++) {
			if (mimicLanternHolders[i].HasLantern()) {
				return mimicLanternHolders[i];
			}
		}
		return null;
	}

	void MimicLanternHolder_OnElementalStateChanged() {

        LanternHolder holder = GetHolderWithLantern();

		// When no holder has a lantern, both flags come out false and both objects are hidden.
		bool hasLantern = holder != null && holder.HasLantern();
		bool hasLight = holder != null && holder.HasLight();

		if (UILanternObject != null) {
			UILanternObject.SetActive( hasLantern );
		}

		if (UILightObject != null) {
			UILightObject.SetActive( hasLight );
		}

		AnimationUtils.SafeSetBool( animator, boolHasLantern,  hasLantern );
		AnimationUtils.SafeSetBool( animator, boolHasLight,  hasLight );
	}

    /// <summary>
    /// The lantern is lit only while its holder has no light, the current time for the animator's
    /// time type lies in the shifted window, and the flower is on.
    /// </summary>
    void Update() {
        if (animatorController != null && flower != null) {

            LanternHolder holder = GetHolderWithLantern();

            if (holder != null && holder.HasLight() == false) {
                bool inTimeRange = (triggerRangeAfterStart + animatorController.startTime).Contains( TimeTypeUtils.GetTime(animatorController.timeType) );

                if (inTimeRange && flower.isOn) {
                    holder.lantern.Light(null);
                }
            }
        }
    }

}
