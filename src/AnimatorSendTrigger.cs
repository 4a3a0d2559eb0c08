using UnityEngine;

/// <summary>
/// Sends triggers to an Animator from animation events; FixAnimatorReveal points it at its
/// parent's Animator.
/// </summary>
public class AnimatorSendTrigger : MonoBehaviour
{
    public Animator animator;
}
