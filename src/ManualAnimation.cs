using UnityEngine;

/// <summary>
/// Holds an Animator's current state at a position set from code (0 to 1) instead of letting it
/// play, e.g. for progress bars.
/// </summary>
public class ManualAnimation : MonoBehaviour
{
    [DefaultSelf]
    public Animator animator;
    [Range(0f, 1f)]
    public float normalisedPlayTime;

    void LateUpdate()
    {
        if (animator != null)
        {
            AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
            animator.Play(state.fullPathHash, 0, normalisedPlayTime);
        }
    }
}
