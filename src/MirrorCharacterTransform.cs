/*
 * Copies a character's world position, rotation and world scale onto this object every frame, also
 * in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MirrorCharacterTransform : MonoBehaviour {
    public CharacterIdentifier charID;
    private Character character;

    private void Validate() {
        // The lookup by charID is repeated only while the cached reference is missing or
        // destroyed.
        if (character == null
            || character.gameObject == null) {
            character = Character.Get(charID);
        }
    }

    public void Update() {
        Validate();
        if (character != null) {
            transform.SetPositionAndRotation(character.transform.position, character.transform.rotation);
            transform.localScale = character.transform.lossyScale;
        }
    }
}
