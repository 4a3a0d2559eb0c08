using UnityEngine;

/// <summary>
/// Shows an int field as a choice of the animator's layers.
/// </summary>
public class AnimatorLayerAttribute : PropertyAttribute
{
}
