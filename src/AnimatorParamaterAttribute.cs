using UnityEngine;

/// <summary>
/// Marks an int field as the hash of an animator parameter of the given type, picked by name from
/// the Animator on the same object or from the Animator in the named field.
/// </summary>
public class AnimatorParamaterAttribute : PropertyAttribute
{
    public AnimatorParamaterAttribute(AnimatorControllerParameterType type, string name = null)
    {
    }

    public AnimatorParamaterAttribute(string animatorField, AnimatorControllerParameterType type, string name)
    {
    }
}
