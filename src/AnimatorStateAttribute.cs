using UnityEngine;

/// <summary>
/// Shows an int field as a choice of the animator's states, optionally from the Animator in the
/// named field.
/// </summary>
public class AnimatorStateAttribute : PropertyAttribute
{
    public AnimatorStateAttribute(string animatorField = "")
    {
    }
}
