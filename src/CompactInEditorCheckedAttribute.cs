using UnityEngine;

/// <summary>
/// Like CompactInEditor, with the first field a bool drawn as a checkbox that enables the rest.
/// </summary>
public class CompactInEditorCheckedAttribute : PropertyAttribute
{
    public CompactInEditorCheckedAttribute(string label, params string[] fields)
    {
    }
}
