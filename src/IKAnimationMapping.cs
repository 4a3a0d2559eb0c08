/*
 * In play mode, copies float animator parameters into IK components every frame. These are
 * grounder weight, aim weight, look-ahead weight, look-at body weight and lantern bone weight.
 * Other scripts set the public multipliers to scale or put a floor on these values. Each parameter
 * is held as an int id passed to Animator.GetFloat, and a zero id turns that channel off.
 */
using RootMotion.FinalIK;
using UnityEngine;

[ExecuteInEditMode]
public class IKAnimationMapping : MonoBehaviour
{
    [DefaultSelf]
    public Animator animator;

    /// <summary>
    /// Captured once in Start and used as the base for scaling, so each frame's body weight does
    /// not compound on the last.
    /// </summary>
    float defaultBodyWeight;

    [Header("Grounding (1 is OFF, 0 is ON)")]
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int groundingIKWeight;
    public Grounder grounder;
    /// <summary>
    /// Extra factor applied on top of the animator value; 1 leaves the animator value unchanged.
    /// </summary>
    public float groundingIKMultiplier = 1;

    [Header("Aiming")]
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int aimingIKWeight;
    public AimIK aimIK;

    [Header("Look")]
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int lookAtAnimWeight;
    public CharacterLookAhead lookAtController;

    [Header("BodyWeight (1 is OFF, 0 is ON)")]
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int lookAtBodyWeight;
    public LookAtIK lookAtComponent;

    public bool ForceUpdateInEditMode;
    /// <summary>
    /// Sets a floor for the look-ahead weight through Max.
    /// </summary>
    public float lookAtIKReverseMultiplier;

    [Header("LanternStatic")]
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int lanternStaticWeight;
    [DefaultSelf]
    public DynamicBone dynamicLantern;

    void Start()
    {
        if (lookAtComponent != null)
        {
            defaultBodyWeight = lookAtComponent.solver.bodyWeight;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            if (animator != null)
            {
                if (grounder != null && groundingIKWeight != 0)
                {
                    // Inverted because a parameter value of 1 means off. For example, multiplier
                    // 0.5 and parameter 0.2 give 0.5 × 0.8 = 0.4.
                    grounder.weight = groundingIKMultiplier * (1f - animator.GetFloat(groundingIKWeight));
                }

                if (aimIK != null && aimingIKWeight != 0)
                {
                    aimIK.solver.IKPositionWeight = animator.GetFloat(aimingIKWeight);
                }

                if (lookAtController != null)
                {
                    if (lookAtAnimWeight != 0)
                    {
                        // For example, a reverse multiplier of 0.6 and a parameter of 0.3 give
                        // 0.6.
                        lookAtController.animationWeight = Mathf.Max(lookAtIKReverseMultiplier, animator.GetFloat(lookAtAnimWeight));
                    }
                    else
                    {
                        // Without a parameter, the multiplier alone sets the weight.
                        lookAtController.animationWeight = lookAtIKReverseMultiplier;
                    }
                }

                if (lookAtComponent != null && lookAtBodyWeight != 0)
                {
                    // For example, a default body weight of 0.5 and a parameter of 0.4 give 0.3.
                    lookAtComponent.solver.bodyWeight = defaultBodyWeight * (1f - animator.GetFloat(lookAtBodyWeight));
                }

                if(dynamicLantern != null && lanternStaticWeight != 0)
                {
                    // A parameter of 1 gives a weight of 0, which makes the lantern fully static.
                    dynamicLantern.SetWeight(1f - animator.GetFloat(lanternStaticWeight));
                }
            }

            if (!Application.isPlaying)
            {
                if (aimIK != null)
                {
                    aimIK.FORCE_FIX();
                }

                if (lookAtComponent != null)
                {
                    lookAtComponent.FORCE_FIX();
                }
            }
        }
    }
}
