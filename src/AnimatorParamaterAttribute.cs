using UnityEngine;

/// <summary>
/// Marks an int field as the hash of an animator parameter of the given type, picked by name from
/// the Animator on the same object or from the Animator in the named field.
/// </summary>
public class AnimatorParamaterAttribute : PropertyAttribute {
    public readonly string animatorField;
    public readonly AnimatorControllerParameterType type;
    public readonly string name;

    public AnimatorParamaterAttribute(AnimatorControllerParameterType type, string name = null) : this(null, type, name) {
    }

    public AnimatorParamaterAttribute(string animatorField, AnimatorControllerParameterType type, string name) {
        this.animatorField = animatorField;
        this.type = type;
        this.name = name;
    }
}
