using UnityEngine;

/// <summary>
/// Draws a [Flags] enum field as a mask of checkboxes.
/// </summary>
public class BitMaskAttribute : PropertyAttribute
{
}
