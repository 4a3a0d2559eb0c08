/*
 * Jumper-specific CharacterData that adds named animation ID slots and a curve for turn root
 * motion. Each slot is tagged with CharacterAnimationID for Jumper, which ties the slot to Jumper
 * animations.
 */
using UnityEngine;

public class JumperData: CharacterData {
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int idleAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int turningAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int preLaunchingAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int postLandingAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int deactivatedIdleAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int activateAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int deactivateAnim;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int onRecieveLantern;
    [CharacterAnimationID(CharacterIdentifier.Jumper)]
    public int onReleaseLantern;
    /// <summary>
    /// The default is a straight line from (0,0) to (1,1), so the turn progress follows time evenly
    /// until it is edited.
    /// </summary>
    public AnimationCurve turnRootMotion = AnimationCurve.Linear(0, 0, 1, 1);
}
