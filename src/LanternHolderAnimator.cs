/*
 * Mirrors a LanternHolder's HasLantern and HasLight into two animator bools, refreshing once at
 * Start and again on every OnElementalStateChanged.
 */
using UnityEngine;

public class LanternHolderAnimator : MonoBehaviour
{
    [DefaultSelf(DefaultAttribute.PropertyFlags.DISABLED)]
    public LanternHolder holder;

    public Animator animator;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "HasLantern")]
    public int boolHasLantern;

    [AnimatorParamaterAttribute(AnimatorControllerParameterType.Bool, "HasLight")]
    public int boolHasLight;

    public void Start()
    {
        // Adding the handler can also hook the holder to its current lantern's light events
        // through the holder's event accessor.
        this.holder.OnElementalStateChanged += this.Holder_OnElementalStateChanged;
        this.UpdateAnimatorState();
    }

    private void OnDestroy()
    {
        this.holder.OnElementalStateChanged -= this.Holder_OnElementalStateChanged;
    }

    private void Holder_OnElementalStateChanged()
    {
        this.UpdateAnimatorState();
    }

    private void UpdateAnimatorState()
    {
        AnimationUtils.SafeSetBool(this.animator, this.boolHasLantern, this.holder.HasLantern());
        AnimationUtils.SafeSetBool(this.animator, this.boolHasLight, this.holder.HasLight());
    }
}
