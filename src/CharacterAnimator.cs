using UnityEngine;

/// <summary>
/// The animation component on a character; Character finds it on its own object.
/// </summary>
public class CharacterAnimator : MonoBehaviour
{
}
