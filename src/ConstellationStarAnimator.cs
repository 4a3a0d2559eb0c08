/*
 * Drives a star's Animator from the isOn flag: turning the flag on fires the trigger once, and the
 * bool parameter mirrors the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstellationStarAnimator : MonoBehaviour
{
    public bool isOn
    {
        get { return activated; }
        set {
            // The trigger fires only on an off-to-on change, and a parameter id of zero means none
            // is set, so that call is skipped.
            if (value && !activated && triggerOn != 0)
            {
                animator.SetTrigger(triggerOn);
            }

            if (boolIsOn != 0)
            {
                animator.SetBool(boolIsOn, value);
            }

            activated = value;
        }
    }

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool)]
    [SerializeField]
    int boolIsOn;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger)]
    [SerializeField]
    int triggerOn;

    [DefaultSelfAttribute]
    [SerializeField]
    Animator animator;

    [ConstInEditorAttribute]
    [SerializeField]
    bool activated;

    /// <summary>
    /// Syncs the bool parameter with the serialized state, so the star starts in that state.
    /// </summary>
    void Awake()
    {
        if (boolIsOn != 0)
        {
            animator.SetBool(boolIsOn, activated);
        }
    }
}
