/*
 * Keeps a fade value for each owner of a character's fade and passes one combined alpha to the
 * character's materials through a CharacterMaterialData. Every write through the indexer stores or
 * removes that owner's entry and then recomputes the alpha, so the order in which owners write
 * does not matter. With no entries the alpha is 1. A static helper builds the list of faders for a
 * set of characters and adds the component where it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Character))]
public class CharacterFading : MonoBehaviour {
    public Dictionary<FadeOwner, float> fadeKeys = new Dictionary<FadeOwner, float>();
    private CharacterMaterialData materialData;

    /// <summary>
    /// Set a fade state.
    /// </summary>
    public float this[FadeOwner key] {
        get {
            // An owner with no entry reads as 0, while GetAlpha treats "no entries at all" as 1.
            if (fadeKeys.ContainsKey(key)) {
                return fadeKeys[key];
            }
            return 0f;
        }
        set {
            // A value of 0 or less deletes the entry, so that owner no longer counts toward the
            // combined alpha.
            if (value > 0) {
                fadeKeys.AddOrReplace(key, value);
            } else {
                fadeKeys.Remove(key);
            }

            materialData.SetAlpha(GetAlpha());
        }
    }
    /// <summary>
    /// Set the alpha, using the default fader keyword.
    /// </summary>
    public void SetAlpha(float alpha) {
        this[FadeOwner.Default] = alpha;
    }
    /// <summary>
    /// Gets the current historical transparency of all keywords set.
    /// </summary>
    public float GetAlpha() {
        if (fadeKeys.Count > 0) {
            return MathUtils.Min(fadeKeys.Values);
        }
        return 1f;
    }

    private static List<CharacterFading> characterFaders;

    /// <summary>
    /// If any cached fader has been destroyed, the whole list is dropped and rebuilt. A list that
    /// is still intact and non-empty is kept unchanged, even when different characters are passed.
    /// Characters that Character.Get does not return are skipped.
    /// </summary>
    public static void InitialiseFaders(ref List<CharacterFading> characterFaders, params CharacterIdentifier[] characters) {
        if (characterFaders != null) {
            if (characterFaders.RemoveAll(cf => cf == null || cf.gameObject == null) > 0) {
                characterFaders = null;
            }
        }

        if (characterFaders == null || characterFaders.Count == 0) {
            characterFaders = new List<CharacterFading>();
            foreach (CharacterIdentifier ch in characters) {
                Character h = Character.Get(ch);
                if (h != null) {
                    characterFaders.Add(GetOrCreateFader(h));
                }
            }
        }
    }

    /// <summary>
    /// An existing component is reused as it is; only a newly added component gets a
    /// CharacterMaterialData built here.
    /// </summary>
    private static CharacterFading GetOrCreateFader(Character hero) {
        CharacterFading cf = hero.GetComponent<CharacterFading>();

        if (cf == null) {
            cf = hero.gameObject.AddComponent<CharacterFading>();
            cf.materialData = new CharacterMaterialData(hero);
        }

        return cf;
    }
}
