using UnityEngine;

/// <summary>
/// Draws several sibling fields on one line under a single label.
/// </summary>
public class CompactInEditorAttribute : PropertyAttribute
{
    public CompactInEditorAttribute(string label, params string[] fields)
    {
    }

    public CompactInEditorAttribute(string label, float width, string[] fields)
    {
    }
}
