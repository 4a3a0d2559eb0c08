/*
 * Spline marker that, every frame and also in edit mode, gives its lookAtWhat transform to each
 * listed character's lookAtController. The weight passed is this marker's strength at the tracked
 * object's spline position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtSplineControl : SplineMarker {
    [SerializeField, HideInInspector]
    public string customName;
    public CharacterIdentifier[] whoLooks;
    [DisabledEnumProperty("lookAtWho", -1, DisabledFlags.NONE)]
    public Transform lookAtWhat;
    public StageTimeObjectController trackObject;
    public CharacterIdentifier lookAtWho = CharacterIdentifier.Unknown;
    public bool showLookAtGizmo = true;

    private Character FindCharacter(CharacterIdentifier ci) {
        // The tracked object's own character is preferred when it matches; otherwise a global
        // lookup is used.
        if (trackObject.characterIdentifier == ci && trackObject.character != null) {
            return trackObject.character;
        }
        return Character.Get(ci);
    }

    public void Update () {
		if(trackObject != null && lookAtWhat != null) {
            // The target is reassigned every frame keyed by this marker, so its weight follows the
            // strength as the object moves.
            float strengthOfObject = GetStrengthOfObject(trackObject.splineObject);
            foreach (CharacterIdentifier ci in whoLooks) {
                Character c = FindCharacter(ci);
                if (c != null && c.lookAtController != null) {
                    c.lookAtController.AssignTarget(this, lookAtWhat, strengthOfObject);
                }
            }
        }
	}
}
