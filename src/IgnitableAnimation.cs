/*
 * Mirrors an InteractiveIgnitable's lit state into an animator bool: Start falls back to the
 * sibling igniter, subscribes to its change event and syncs once, and OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(InteractiveIgnitable))]
public class IgnitableAnimation : MonoBehaviour
{
    [DefaultSelf(PropertyFlags.NONE)]
    [SerializeField]
    private InteractiveIgnitable igniter;

    [DefaultSelf(PropertyFlags.NONE)]
    public Animator animator;

    [AnimatorParamater(AnimatorControllerParameterType.Bool, "active")]
    public int boolIsIgnited;

    private void Start()
    {
        if(igniter == null)
        {
            igniter = GetComponent<InteractiveIgnitable>();   
        }
        igniter.OnIgniterChanged += Igniter_OnIgniterChanged;
        // Syncs now, so the bool is right before any change event arrives.
        animator.SetBool(boolIsIgnited, igniter.IsLit());
    }

    private void OnDestroy()
    {
        if(igniter != null)
            igniter.OnIgniterChanged -= Igniter_OnIgniterChanged;
    }

    private void Igniter_OnIgniterChanged()
    {
        animator.SetBool(boolIsIgnited, igniter.IsLit());
    }
}
