/*
 * Two property attributes that carry an animation type or a character identifier for an inspector
 * drawer to read. Each value is set in the constructor and is read-only from outside.
 */
using UnityEngine;

public class CharacterAnimationPairAttribute : PropertyAttribute
{
    public CharacterAnimationPairAttribute(CharacterAnimationType animType)
    {
        this.animType = animType;
    }

    /// <summary>
    /// The private setter means only the constructor can set this value.
    /// </summary>
    public CharacterAnimationType animType
    {
        get;
        private set;
    }
}

public class CharacterAnimationIDAttribute : PropertyAttribute
{
    public CharacterAnimationIDAttribute(CharacterIdentifier characterID)
    {
        this.characterID = characterID;
    }

    public CharacterIdentifier characterID
    {
        get;
        private set;
    }
}
