using UnityEngine;

/// <summary>
/// Used to spawn characters at certain locations on the spline.
/// </summary>
[RequireComponent(typeof(SplineObject))]
[ExecuteInEditMode]
public class CharacterSpawnMarker : MonoBehaviour, IEditModeBehaviour
{
    /// <summary>
    /// Marks where on the spline a character is spawned and which actions it plays.
    /// </summary>
    public CharacterIdentifier character;
    [DefaultSelf(PropertyFlags.DISABLED)]
    public SplineObject markerPosition;
    public CharacterActionAnimationPair[] actions;
}
