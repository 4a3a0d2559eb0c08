/*
 * Serializable pairing of a character and an animation index. It resolves to animation data
 * through the character registry in Character.Get.
 */
using System;
using UnityEngine;

[Serializable]
public struct CharacterActionAnimationPair
{
    public CharacterIdentifier character;

    public int animationIdentifier;

    public override string ToString()
    {
        return string.Format("{{{0}: {1}}}", character, animationIdentifier);
    }

    public CharacterData.AnimationData GetAnimationData()
    {
        return GetCharacterData().GetAnimation(animationIdentifier);
    }

    public CharacterData GetCharacterData()
    {
        // The character must be registered; if Get returns null, reading data throws.
        return Character.Get(character).data;
    }
}
