using UnityEngine;

/// <summary>
/// Shows the field read-only in the inspector; code still sets it.
/// </summary>
public class ConstInEditorAttribute : PropertyAttribute
{
}
