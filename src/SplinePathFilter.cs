/*
 * Chooses a node's exit per character: characterExit is indexed by the controller's
 * characterIdentifier, and a missing array, out-of-range index or null slot gives
 * SplinePosition.undefined.
 */
using UnityEngine;

public class SplinePathFilter : SplinePathConnector {
    [EnumBackedArray(typeof(CharacterIdentifier), false)]
    public Spline[] characterExit;
    
    public override SplinePosition GetOutboundSplinePositionForController(StageTimeObjectController controller) {
        var index = (int)controller.characterIdentifier;
        if (characterExit != null && index < characterExit.Length && index >= 0) {
            var exit = characterExit[index];
            if (exit != null) {
                return GetOutboundPositionOnSpline(exit);
            }
        }

        return SplinePosition.undefined;
    }
}
