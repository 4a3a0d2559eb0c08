using UnityEngine;

/// <summary>
/// Shows an int field as a choice of the project's sorting layers.
/// </summary>
public class SortingLayerAttribute : PropertyAttribute
{
}
