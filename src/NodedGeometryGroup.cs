using UnityEngine;

/// <summary>
/// Parent of a group of noded geometry that owns one spline, and names the character that
/// prefers that spline (SplineObjectUtils.GetPreferredCharacter).
/// </summary>
public class NodedGeometryGroup : MonoBehaviour
{
    public Spline spline;

    public CharacterIdentifier preferCharacter = CharacterIdentifier.Unknown;
}
