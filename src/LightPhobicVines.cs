using UnityEngine;

/// <summary>
/// Vines that shy away from light. While locked (a character stands in them) they keep their
/// state, so LightPhobicVisualControl does not change them.
/// </summary>
public class LightPhobicVines : MonoBehaviour
{
    public bool isLocked;
}
