using UnityEngine;

/// <summary>
/// Animator parameter access that does nothing when there is no animator, it is not active, or the
/// parameter hash is unset (0).
/// </summary>
public static class AnimationUtils
{
    static bool CanUse(Animator animator, int hash)
    {
        return animator != null && hash != 0 && animator.isActiveAndEnabled;
    }

    public static void SafeSetBool(this Animator animator, int hash, bool value)
    {
        if (CanUse(animator, hash))
        {
            animator.SetBool(hash, value);
        }
    }

    public static void SafeSetFloat(this Animator animator, int hash, float value)
    {
        if (CanUse(animator, hash))
        {
            animator.SetFloat(hash, value);
        }
    }

    public static void SafeSetInteger(this Animator animator, int hash, int value)
    {
        if (CanUse(animator, hash))
        {
            animator.SetInteger(hash, value);
        }
    }

    public static void SafeSetTrigger(this Animator animator, int hash)
    {
        if (CanUse(animator, hash))
        {
            animator.SetTrigger(hash);
        }
    }

    /// <summary>
    /// The bool parameter, or false when it cannot be read.
    /// </summary>
    public static bool SafeGetBool(this Animator animator, int hash)
    {
        return CanUse(animator, hash) && animator.GetBool(hash);
    }
}
