/*
 * Each frame, measures how strongly a spline marker affects the character's spline object and
 * passes that strength to the IK mapping. Higher strength lowers the grounding multiplier and
 * raises the look-at floor.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class CharacterGroundingIKSplineBlend : MonoBehaviour, IEditModeBehaviour
{
    [DefaultSelf] public SplineMarker     splineMarker;
    public CharacterIdentifier            who;

    [ConstInEditor] public Character      character;

    [ConstInEditor] public IKAnimationMapping ikMapping;

    public bool doGrounding  = true;
    public bool doLookat     = true;

    /// <summary>
    /// Remembers whether the last frame was inside, so leaving writes the reset exactly once.
    /// </summary>
    private bool wasInside;

    private void Start()
    {
        if (character == null)
        {
            character = Character.Get(who);
        }

        wasInside = false;
    }

    void Update()
    {
        float targetStrength = splineMarker.GetStrengthOfObject(character.splineObject);
        bool  isTargetInside = targetStrength > 0;

        // On exit this resets once with strength 0 (grounding multiplier 1, look-at 0). While the
        // character stays outside nothing is written, so other code may set these values.
        if (wasInside && !isTargetInside)
        {
            UpdateIK(0);
            wasInside = false;
        }
        else if (isTargetInside)
        {
            wasInside = true;
            UpdateIK(targetStrength);
        }
    }

    void UpdateIK(float strength)
    {
        if (doGrounding)
        {
            // Inverse of strength; for example, strength 0.25 gives a grounding multiplier of
            // 0.75.
            ikMapping.groundingIKMultiplier = Mathf.Clamp01(1f - strength);
        }
        if (doLookat)
        {
            ikMapping.lookAtIKReverseMultiplier = Mathf.Clamp01(strength);
        }
    }
}
